/*
 * Sets the output log level from args[1] and reports one argument consumed. Any extra arguments
 * are ignored.
 */
using System;

namespace BLEConsole.InputCommands
{
    public class SetLogLevelCommand : Command
    {
        protected override int Execute(Input input, string[] args)
        {
            if (args.Length < 2)
            {
                Output.Log("Incorrect number of args: " + input, ErrorCodes.DebugLevel.Error);
                return 0;
            }

            Output.SetLogLevel(Convert.ToByte(args[1]));
            return 1;
        }
    }
}
