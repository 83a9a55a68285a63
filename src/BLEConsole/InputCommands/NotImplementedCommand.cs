namespace BLEConsole.InputCommands
{
    /// <summary>
    /// Throw-away command that represents a miss on the command invoker.
    /// </summary>
    /// <remarks>
    /// Limited overhead compared to throwing a an exception to indicate
    /// no action is required.
    /// </remarks>
    public class NotImplementedCommand : Command
    {
        /// <summary>
        /// Always returns 0, so callers treat the input as doing nothing.
        /// </summary>
        protected override int Execute(Input input, string[] args)
        {
            Output.Log("Not Implemented Yet: " + input, ErrorCodes.DebugLevel.Warn);
            return 0;
        }
    }
}
