namespace Bluegiga.BLE.Responses.Hardware 
{
    /// <summary>
    /// Represents a delegate for IOPortConfigPull events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void IOPortConfigPullEventHandler(object sender, IOPortConfigPullEventArgs e);

    public class IOPortConfigPullEventArgs : global::System.EventArgs
    {
    }
}
