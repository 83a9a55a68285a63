namespace Bluegiga.BLE.Responses.ATTClient 
{
    /// <summary>
    /// Represents a delegate for ReadMultiple events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ReadMultipleEventHandler(object sender, ReadMultipleEventArgs e);

    public class ReadMultipleEventArgs : global::System.EventArgs
    {
    }
}
