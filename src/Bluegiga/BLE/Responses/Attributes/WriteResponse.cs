namespace Bluegiga.BLE.Responses.Attributes 
{
    /// <summary>
    /// Represents a delegate for Write events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void WriteEventHandler(object sender, WriteEventArgs e);

    public class WriteEventArgs : global::System.EventArgs
    {
    }
}
