/*
 * Sets an erg target in watts on every Kickr on the given channel and reports two arguments
 * consumed.
 */
using BLEConsole.Devices;
using System;
using System.Linq;

namespace BLEConsole.InputCommands
{
    public class SetLoadCommand : Command
    {
        public SetLoadCommand(Session session)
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
            // The channel must fit a byte (0–255) and the watts a ushort (0–65535); "70000" makes
            // Convert throw.
            SetLoad(Convert.ToByte(args[1]), Convert.ToUInt16(args[2]));

            return 2;
        }

        private void SetLoad(byte channel, ushort watts)
        {
            // Each matching Kickr gets the same wattage, and devices of other types on the channel
            // are skipped.
            foreach (Kickr trainer
                in Session.Devices.Where(x => x.Channel != null && x.Channel.Number == channel)
                                  .OfType<Kickr>())
            {
                trainer.SetLoad(watts);
            }
        }
    }
}
