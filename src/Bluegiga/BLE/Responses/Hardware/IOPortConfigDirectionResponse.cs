namespace Bluegiga.BLE.Responses.Hardware 
{
    /// <summary>
    /// Represents a delegate for IOPortConfigDirection events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void IOPortConfigDirectionEventHandler(object sender, IOPortConfigDirectionEventArgs e);

    public class IOPortConfigDirectionEventArgs : global::System.EventArgs
    {
    }
}
