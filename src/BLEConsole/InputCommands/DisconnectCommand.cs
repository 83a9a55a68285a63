/*
 * Disconnects the connection numbered by the first argument after the command, then reports that
 * one argument was consumed.
 */
using System;
using BLEConsole.Interfaces;

namespace BLEConsole.InputCommands
{
    public class DisconnectCommand : Command
    {
        public DisconnectCommand(IDongle dongle)
        {
            if (dongle == null)
            {
                throw new ArgumentNullException("dongle");
            }

            Dongle = dongle;
        }

        public IDongle Dongle { get; private set; }

        protected override int Execute(Input input, string[] args)
        {
            // args[1] must exist and parse as a byte, or the index or conversion throws.
            Dongle.Disconnect(Convert.ToByte(args[1]));
            return 1;
        }
    }
}
