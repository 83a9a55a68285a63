namespace Bluegiga.BLE.Events.Attributes 
{
    /// <summary>
    /// Represents a delegate for Status events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void StatusEventHandler(object sender, StatusEventArgs e);

    public class StatusEventArgs : global::System.EventArgs
    {
    }
}
