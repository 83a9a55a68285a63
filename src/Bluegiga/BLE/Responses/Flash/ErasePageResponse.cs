namespace Bluegiga.BLE.Responses.Flash 
{
    /// <summary>
    /// Represents a delegate for ErasePage events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ErasePageEventHandler(object sender, ErasePageEventArgs e);

    public class ErasePageEventArgs : global::System.EventArgs
    {
    }
}
