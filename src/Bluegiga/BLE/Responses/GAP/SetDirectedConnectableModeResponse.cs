namespace Bluegiga.BLE.Responses.GAP 
{
    /// <summary>
    /// Represents a delegate for SetDirectedConnectableMode events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void SetDirectedConnectableModeEventHandler(object sender, SetDirectedConnectableModeEventArgs e);

    public class SetDirectedConnectableModeEventArgs : global::System.EventArgs
    {
    }
}
