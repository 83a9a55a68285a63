namespace Bluegiga.BLE.Responses.ATTClient 
{
    /// <summary>
    /// Represents a delegate for ReadByType events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ReadByTypeEventHandler(object sender, ReadByTypeEventArgs e);

    public class ReadByTypeEventArgs : global::System.EventArgs
    {
    }
}
