/*
 * Calls Helper.PressShift and reports one argument consumed, even if none was given.
 */
namespace BLEConsole.InputCommands
{
    public class PressShiftCommand : Command
    {
        protected override int Execute(Input input, string[] args)
        {
            Helper.PressShift();
            return 1;
        }
    }
}
