namespace Bluegiga.BLE.Responses.GAP 
{
    /// <summary>
    /// Represents a delegate for SetMode events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void SetModeEventHandler(object sender, SetModeEventArgs e);

    public class SetModeEventArgs : global::System.EventArgs
    {
    }
}
