/*
 * Three commands read a channel number and settings from the arguments and pick the session's
 * devices on that channel that are of the needed trainer type. They then call one method on each
 * of those devices. A wrong argument count logs an error and returns 0. Otherwise each command
 * returns how many arguments after the command word it used. If no device matches, nothing is sent
 * and nothing is logged.
 */
using BLEConsole.Devices;
using System;
using System.Globalization;
using System.Linq;

namespace BLEConsole.InputCommands
{
    public class SetKineticProFlyWheelCommand : Command
    {
        public SetKineticProFlyWheelCommand(Session session)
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
            // Exactly four entries are needed: the command word, the channel, the flywheel flag
            // and the spindown flag, e.g. "x 2 true false".
            if (args.Length != 4)
            {
                Output.Log("Incorrect number of args: " + input, ErrorCodes.DebugLevel.Error);
                return 0;
            }

            // Convert.ToBoolean accepts "true" or "false" in any letter case and throws on other
            // text. The channel byte widens to int for the comparison.
            WriteKurtVars(Convert.ToByte(args[1]), Convert.ToBoolean(args[2]), Convert.ToBoolean(args[3]));

            return 3;
        }

        private void WriteKurtVars(int channel, bool hasFlywheel, bool enableSpindown)
        {
            // Devices without a channel are filtered out before Number is read. OfType then keeps
            // only InRide trainers, so Kickr units on the same channel are skipped.
            foreach (InRide trainer
                in Session.Devices.Where(x => x.Channel != null && x.Channel.Number == channel)
                                  .OfType<InRide>())
            {
                trainer.SetKurtConfig(hasFlywheel, enableSpindown);
            }
        }
    }

    public class SetBrakeResistanceCommand : Command
    {
        public SetBrakeResistanceCommand(Session session)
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
            // Three entries are needed: the command word, the channel and the resistance scale.
            if (args.Length != 3)
            {
                Output.Log("Incorrect number of args: " + input, ErrorCodes.DebugLevel.Error);
                return 0;
            }

            // InvariantCulture makes "0.5" parse as one half whatever the machine's locale, where
            // a comma-decimal locale would otherwise read it differently.
            SetBrakeResistance(Convert.ToByte(args[1]), Convert.ToSingle(args[2], CultureInfo.InvariantCulture));

            return 2;
        }

        private void SetBrakeResistance(byte channel, float fpScale)
        {
            // Every Kickr sharing the channel gets the same scale; other device types on it are
            // ignored.
            foreach (Kickr trainer
                in Session.Devices.Where(x => x.Channel != null && x.Channel.Number == channel)
                                  .OfType<Kickr>())
            {
                trainer.SetResistance(fpScale);
            }
        }
    }

    public class InitSpindownCommand : Command
    {
        public InitSpindownCommand(Session session)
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
            // Only the command word and the channel are expected.
            if (args.Length != 2)
            {
                Output.Log("Incorrect number of args: " + input, ErrorCodes.DebugLevel.Error);
                return 0;
            }
            InitSpindown(Convert.ToByte(args[1]));

            return 1;
        }

        private void InitSpindown(byte channel)
        {
            // Each matching Kickr is told to begin a spindown; there is no reply check here.
            foreach (Kickr trainer
                in Session.Devices.Where(x => x.Channel != null && x.Channel.Number == channel)
                                  .OfType<Kickr>())
            {
                trainer.InitSpindown();
            }
        }
    }
}
