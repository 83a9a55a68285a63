/*
 * Groups the enums for trainer calibration results, resistance levels, operating modes and command
 * status codes.
 */
namespace BLEConsole
{
	public class CyclingPowerTypes
	{
		/// <summary>
		/// Each nonzero value is a distinct power of two, so several errors can be combined into
		/// one value as bits.
		/// </summary>
		public enum CalStatus
		{
			Success = 0,
			AdcReadError = 1,
			TempReadError = 2,
			DpotReadError = 4,
			DpotSetError = 8,
			WriteError = 16,
			PositionError = 32,
			AccelReadError = 64
		}


		public enum TrainerLevel
		{
			Level0 = 0,
			Level1 = 1,
			Level2 = 2,
			Level3 = 3,
			Level4 = 4,
			Level5 = 5,
			Level6 = 6,
			Level7 = 7,
			Level8 = 8,
			Level9 = 9
		}


		public enum TrainerMode
		{
			None = 0,
			Standard = 1,
			Erg = 2,
			Sim = 3,
			Resistance = 4
		}


		/// <summary>
		/// The values skip 3 and are not powers of two, so unlike CalStatus they cannot be combined
		/// as bits.
		/// </summary>
		public enum TrainerStatus
		{
			Success = 0,
			UnspecifiedError = 1,
			WrongMode = 2,
			RangeError = 4,
			WrongState = 5,
			InvalidParam = 6,
			AntConfigError = 7
		}
	}
}
