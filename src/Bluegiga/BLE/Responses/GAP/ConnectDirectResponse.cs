namespace Bluegiga.BLE.Responses.GAP 
{
    /// <summary>
    /// Represents a delegate for ConnectDirect events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ConnectDirectEventHandler(object sender, ConnectDirectEventArgs e);

    public class ConnectDirectEventArgs : global::System.EventArgs
    {
    }
}
