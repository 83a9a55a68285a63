namespace Bluegiga.BLE.Responses.ATTClient 
{
    /// <summary>
    /// Represents a delegate for ReadByHandle events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ReadByHandleEventHandler(object sender, ReadByHandleEventArgs e);

    public class ReadByHandleEventArgs : global::System.EventArgs
    {
    }
}
