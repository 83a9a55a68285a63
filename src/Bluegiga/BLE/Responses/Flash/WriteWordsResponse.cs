namespace Bluegiga.BLE.Responses.Flash 
{
    /// <summary>
    /// Represents a delegate for WriteWords events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void WriteWordsEventHandler(object sender, WriteWordsEventArgs e);

    public class WriteWordsEventArgs : global::System.EventArgs
    {
    }
}
