namespace Bluegiga.BLE.Responses.GAP 
{
    /// <summary>
    /// Represents a delegate for SetAdvData events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void SetAdvDataEventHandler(object sender, SetAdvDataEventArgs e);

    public class SetAdvDataEventArgs : global::System.EventArgs
    {
    }
}
