namespace Bluegiga.BLE.Responses.Attributes 
{
    /// <summary>
    /// Represents a delegate for ReadType events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ReadTypeEventHandler(object sender, ReadTypeEventArgs e);

    public class ReadTypeEventArgs : global::System.EventArgs
    {
    }
}
