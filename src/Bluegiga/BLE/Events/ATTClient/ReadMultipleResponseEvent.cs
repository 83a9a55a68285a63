namespace Bluegiga.BLE.Events.ATTClient 
{
    /// <summary>
    /// Represents a delegate for ReadMultipleResponse events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ReadMultipleResponseEventHandler(object sender, ReadMultipleResponseEventArgs e);

    public class ReadMultipleResponseEventArgs : global::System.EventArgs
    {
    }
}
