namespace Bluegiga.BLE.Events.Hardware 
{
    /// <summary>
    /// Represents a delegate for IOPortStatus events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void IOPortStatusEventHandler(object sender, IOPortStatusEventArgs e);

    public class IOPortStatusEventArgs : global::System.EventArgs
    {
    }
}
