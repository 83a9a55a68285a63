namespace Bluegiga.BLE.Responses.GAP 
{
    /// <summary>
    /// Represents a delegate for Discover events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void DiscoverEventHandler(object sender, DiscoverEventArgs e);

    public class DiscoverEventArgs : global::System.EventArgs
    {
    }
}
