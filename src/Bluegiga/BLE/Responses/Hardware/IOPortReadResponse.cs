namespace Bluegiga.BLE.Responses.Hardware 
{
    /// <summary>
    /// Represents a delegate for IOPortRead events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void IOPortReadEventHandler(object sender, IOPortReadEventArgs e);

    public class IOPortReadEventArgs : global::System.EventArgs
    {
    }
}
