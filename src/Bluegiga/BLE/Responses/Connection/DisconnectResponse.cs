namespace Bluegiga.BLE.Responses.Connection 
{
    /// <summary>
    /// Represents a delegate for Disconnect events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void DisconnectEventHandler(object sender, DisconnectEventArgs e);

    public class DisconnectEventArgs : global::System.EventArgs
    {
    }
}
