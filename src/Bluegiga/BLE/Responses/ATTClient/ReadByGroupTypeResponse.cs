namespace Bluegiga.BLE.Responses.ATTClient 
{
    /// <summary>
    /// Represents a delegate for ReadByGroupType events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ReadByGroupTypeEventHandler(object sender, ReadByGroupTypeEventArgs e);

    public class ReadByGroupTypeEventArgs : global::System.EventArgs
    {
    }
}
