namespace Bluegiga.BLE.Responses.ATTClient 
{
    /// <summary>
    /// Represents a delegate for WriteCommand events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void WriteCommandEventHandler(object sender, WriteCommandEventArgs e);

    public class WriteCommandEventArgs : global::System.EventArgs
    {
    }
}
