/*
 * Names console commands, which Program.ParseInput reads by name or number; values run from
 * COMMAND_MIN at 0 to COMMAND_TYPE_LENGTH at 23.
 */
namespace BLEConsole
{
	public enum Input
	{
		COMMAND_MIN = 0,
		CONNECT_HR,
		CONNECT_SC,
		CONNECT_PW,
		CONNECT_KICKR,
		CONNECT_INRIDE,
		CONNECT_STAGE_ONE,
		DISCONNECT,
		SET_WHEEL_CIRC,
		SET_MODE,
		SET_LOAD,
		SET_GRADE,
		SET_LEVEL,
		QUIT,
		SET_KINETIC_PRO_FLYWHEEL,
		GET_NAME,
		INIT_SPINDOWN,
		SET_BRAKE_RESISTANCE,
		MANUAL_ZERO,
		SET_LOG_LEVEL,
		PRESS_SHIFT,
		CONNECT_EMOTION,
		SEND_BEAT,
		COMMAND_TYPE_LENGTH,
	}
}
