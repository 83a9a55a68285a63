namespace Bluegiga.BLE.Responses.Attributes 
{
    /// <summary>
    /// Represents a delegate for Read events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ReadEventHandler(object sender, ReadEventArgs e);

    public class ReadEventArgs : global::System.EventArgs
    {
    }
}
