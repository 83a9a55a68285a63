namespace Bluegiga.BLE.Responses.ATTClient 
{
    /// <summary>
    /// Represents a delegate for PrepareWrite events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void PrepareWriteEventHandler(object sender, PrepareWriteEventArgs e);

    public class PrepareWriteEventArgs : global::System.EventArgs
    {
    }
}
