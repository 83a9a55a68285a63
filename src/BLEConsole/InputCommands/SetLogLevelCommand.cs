using System;

namespace BLEConsole.InputCommands
{
    public class SetLogLevelCommand : Command
    {
        protected override int Execute(Input input, string[] args)
        {
            // Reads args[1] without a count check, so a missing level throws.
            Output.SetLogLevel(Convert.ToByte(args[1]));
            return 1;
        }
    }
}
