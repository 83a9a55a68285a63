namespace Bluegiga.BLE.Events.Connection 
{
    /// <summary>
    /// Represents a delegate for RawRX events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void RawRXEventHandler(object sender, RawRXEventArgs e);

    public class RawRXEventArgs : global::System.EventArgs
    {
    }
}
