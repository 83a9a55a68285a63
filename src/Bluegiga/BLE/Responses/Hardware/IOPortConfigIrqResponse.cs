namespace Bluegiga.BLE.Responses.Hardware 
{
    /// <summary>
    /// Represents a delegate for IOPortConfigIrq events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void IOPortConfigIrqEventHandler(object sender, IOPortConfigIrqEventArgs e);

    public class IOPortConfigIrqEventArgs : global::System.EventArgs
    {
    }
}
