using System;
using BLEConsole.Interfaces;

namespace BLEConsole.InputCommands
{
    public class ConnectCommand : Command
    {
        public ConnectCommand(IDongle dongle)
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
            int index = 0;
            // The address and address type are both optional. Colons become spaces, so AA:BB becomes
            // "AA BB". The index counts how many args were consumed: 0, 1 or 2.
            string address = args.Length > 1 ? args[++index].Replace(':', ' ') : string.Empty;
            byte addressType = args.Length > 2 ? Convert.ToByte(args[++index]) : default(byte);

            Dongle.ScanForDevices(input, address, addressType);

            return index;
        }
    }
}
