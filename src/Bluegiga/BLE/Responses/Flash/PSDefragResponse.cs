namespace Bluegiga.BLE.Responses.Flash 
{
    /// <summary>
    /// Represents a delegate for PSDefrag events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void PSDefragEventHandler(object sender, PSDefragEventArgs e);

    public class PSDefragEventArgs : global::System.EventArgs
    {
    }
}
