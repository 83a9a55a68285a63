namespace Bluegiga.BLE.Events.System 
{
    /// <summary>
    /// Represents a delegate for ScriptFailure events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ScriptFailureEventHandler(object sender, ScriptFailureEventArgs e);

    public class ScriptFailureEventArgs : global::System.EventArgs
    {
    }
}
