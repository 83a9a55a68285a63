namespace Bluegiga.BLE.Events.Flash 
{
    /// <summary>
    /// Represents a delegate for PSKey events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void PSKeyEventHandler(object sender, PSKeyEventArgs e);

    public class PSKeyEventArgs : global::System.EventArgs
    {
    }
}
