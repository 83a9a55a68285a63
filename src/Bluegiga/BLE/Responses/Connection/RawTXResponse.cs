namespace Bluegiga.BLE.Responses.Connection 
{
    /// <summary>
    /// Represents a delegate for RawTX events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void RawTXEventHandler(object sender, RawTXEventArgs e);

    public class RawTXEventArgs : global::System.EventArgs
    {
    }
}
