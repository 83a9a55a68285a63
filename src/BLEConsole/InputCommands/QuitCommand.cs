/*
 * Quits by detaching the dongle and then terminating its session, reporting one argument consumed.
 */
using System;

namespace BLEConsole.InputCommands
{
    public class QuitCommand : Command
    {
        public QuitCommand(Dongle dongle)
        {
            if (dongle == null)
            {
                throw new ArgumentNullException("dongle");
            }

            Dongle = dongle;
        }

        public Dongle Dongle { get; private set; }

        protected override int Execute(Input input, string[] args)
        {
            // The Session is reached through the same Dongle, so it ends after the detach.
            Dongle.Detach();
            Dongle.Session.Terminate();
            return 1;
        }
    }
}
