namespace Bluegiga.BLE.Responses.GAP 
{
    /// <summary>
    /// Represents a delegate for ConnectSelective events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ConnectSelectiveEventHandler(object sender, ConnectSelectiveEventArgs e);

    public class ConnectSelectiveEventArgs : global::System.EventArgs
    {
    }
}
