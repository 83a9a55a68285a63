namespace Bluegiga.BLE.Responses.GAP 
{
    /// <summary>
    /// Represents a delegate for SetFiltering events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void SetFilteringEventHandler(object sender, SetFilteringEventArgs e);

    public class SetFilteringEventArgs : global::System.EventArgs
    {
    }
}
