namespace Bluegiga.BLE.Events.System 
{
    /// <summary>
    /// Represents a delegate for Boot events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void BootEventHandler(object sender, BootEventArgs e);

    public class BootEventArgs : global::System.EventArgs
    {
    }
}
