using System;
using System.Collections.Generic;

namespace BLEConsole.InputCommands
{
    /// <summary>
    /// Provides an association between Commands and Input types.
    /// </summary>
    public class CommandManager
    {
        /// <summary>
        /// This invoker returns a NotImplementedCommand for all non-matched inputs
        /// so the calling code can test its results.
        /// </summary>
        private readonly Command NotImplementedCommand = new NotImplementedCommand();

        /// <summary>
        /// Contains a mapping between an Input and the command that parses it.
        /// </summary>
        private readonly Dictionary<Input, Command> Map;

        /// <summary>
        /// Creates a new instance of the CommandManager using the provided
        /// session to provide context for the command map.
        /// </summary>
        /// <param name="dongle"></param>
        public CommandManager(Dongle dongle)
        {
            this.Map = CreateMap(dongle);
        }

        /// <summary>
        /// A single ConnectCommand instance serves every device type. The Input value passed to it
        /// tells it which kind of device to scan for.
        /// </summary>
        private static Dictionary<Input, Command> CreateMap(Dongle dongle)
        {
            if (dongle == null)
            {
                throw new ArgumentNullException("dongle");
            }

            ConnectCommand connect = new ConnectCommand(dongle);

            return new Dictionary<Input, Command>
            {
                {Input.CONNECT_HR, connect},
                {Input.CONNECT_SC, connect},
                {Input.CONNECT_PW, connect},
                {Input.CONNECT_INRIDE, connect},
                {Input.CONNECT_KICKR, connect},
                {Input.CONNECT_STAGE_ONE, connect},
                {Input.DISCONNECT, new DisconnectCommand(dongle)},
                {Input.INIT_SPINDOWN, new InitSpindownCommand(dongle.Session)},
                {Input.QUIT, new QuitCommand(dongle)},
                {Input.SET_BRAKE_RESISTANCE, new SetBrakeResistanceCommand(dongle.Session)},
                {Input.SET_KINETIC_PRO_FLYWHEEL, new SetKineticProFlyWheelCommand(dongle.Session)},
                {Input.SET_LEVEL, new SetLevelCommand(dongle.Session)},
                {Input.SET_LOAD, new SetLoadCommand(dongle.Session)},
                {Input.SET_LOG_LEVEL, new SetLogLevelCommand()},
                {Input.SET_WHEEL_CIRC, new SetWheelCircumferenceCommand(dongle.Session)},
                {Input.PRESS_SHIFT, new PressShiftCommand()},
                {Input.SEND_BEAT, new HeartBeatCommand()}
            };
        }

        /// <summary>
        /// Return the most appropriate member of the Command hierarchy.
        /// </summary>
        public Command GetCommand(Input input)
        {
            // Any Input that is not in the map falls back to a shared NotImplementedCommand, which
            // logs a warning and returns 0, instead of throwing.
            if (Map.ContainsKey(input))
            {
                return Map[input];
            }

            return NotImplementedCommand;
        }
    }
}
