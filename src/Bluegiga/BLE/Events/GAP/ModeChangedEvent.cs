namespace Bluegiga.BLE.Events.GAP 
{
    /// <summary>
    /// Represents a delegate for ModeChanged events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ModeChangedEventHandler(object sender, ModeChangedEventArgs e);

    public class ModeChangedEventArgs : global::System.EventArgs
    {
    }
}
