namespace Bluegiga.BLE.Responses.Flash 
{
    /// <summary>
    /// Represents a delegate for PSEraseAll events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void PSEraseAllEventHandler(object sender, PSEraseAllEventArgs e);

    public class PSEraseAllEventArgs : global::System.EventArgs
    {
    }
}
