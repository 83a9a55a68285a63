namespace Bluegiga.BLE.Responses.ATTClient 
{
    /// <summary>
    /// Represents a delegate for ReadLong events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ReadLongEventHandler(object sender, ReadLongEventArgs e);

    public class ReadLongEventArgs : global::System.EventArgs
    {
    }
}
