/*
 * Puts every Kickr on a channel into a standard level. args[1] is the channel and args[2] is the
 * level number, so two arguments are reported consumed.
 */
using BLEConsole.Devices;
using System;
using System.Linq;

namespace BLEConsole.InputCommands
{
    public class SetLevelCommand : Command
    {
        public SetLevelCommand(Session session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            Session = session;
        }

        public Session Session { get; private set; }

        protected override int Execute(Input input, string[] args)
        {
            if (args.Length != 3)
            {
                Output.Log("Incorrect number of args: " + input, ErrorCodes.DebugLevel.Error);
                return 0;
            }

            // The level byte is cast straight to TrainerLevel, e.g. "2" becomes the enum member
            // whose value is 2.
            SetStandardMode(Convert.ToByte(args[1]), (CyclingPowerTypes.TrainerLevel)Convert.ToByte(args[2]));

            return 2;
        }

        private void SetStandardMode(byte channel, CyclingPowerTypes.TrainerLevel level)
        {
            // Devices with no channel are excluded before Number is read, and non-Kickr devices
            // are dropped.
            foreach (Kickr trainer
                in Session.Devices.Where(x => x.Channel != null && x.Channel.Number == channel)
                                  .OfType<Kickr>())
            {
                trainer.SetLevel(level);
            }
        }
    }
}
