namespace Bluegiga.BLE.Responses.Flash 
{
    /// <summary>
    /// Represents a delegate for PSErase events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void PSEraseEventHandler(object sender, PSEraseEventArgs e);

    public class PSEraseEventArgs : global::System.EventArgs
    {
    }
}
