/*
 * Does nothing except report one argument consumed.
 */
namespace BLEConsole.InputCommands
{
    public class HeartBeatCommand : Command
    {
        protected override int Execute(Input input, string[] args)
        {
            return 1;
        }
    }
}
