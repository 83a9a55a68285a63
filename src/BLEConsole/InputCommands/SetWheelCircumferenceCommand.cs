/*
 * Stores a wheel circumference in millimetres on the session and passes it to each device that
 * implements IRequiresWheelCircumference, whatever its channel.
 */
using BLEConsole.Interfaces;
using System;
using System.Linq;

namespace BLEConsole.InputCommands
{
    public class SetWheelCircumferenceCommand : Command
    {
        public SetWheelCircumferenceCommand(Session session)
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
            // A wrong count returns 0 silently, unlike the other setters, which log an error.
            if (args.Length != 2)
            {
                return 0;
            }

            // The session keeps the value, e.g. "2105", even when no current device takes it.
            ushort wheelCircumferenceMM = Session.WheelCircumferenceMM = Convert.ToUInt16(args[1]);

            foreach (IRequiresWheelCircumference requiresWheelCircumference
                in Session.Devices.OfType<IRequiresWheelCircumference>())
            {
                requiresWheelCircumference.SetWheelCircumference(wheelCircumferenceMM);
            }

            return 1;
        }
    }
}
