namespace Bluegiga.BLE.Responses.Flash 
{
    /// <summary>
    /// Represents a delegate for PSLoad events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void PSLoadEventHandler(object sender, PSLoadEventArgs e);

    public class PSLoadEventArgs : global::System.EventArgs
    {
    }
}
