namespace Bluegiga.BLE.Events.System 
{
    /// <summary>
    /// Represents a delegate for Debug events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void DebugEventHandler(object sender, DebugEventArgs e);

    public class DebugEventArgs : global::System.EventArgs
    {
    }
}
