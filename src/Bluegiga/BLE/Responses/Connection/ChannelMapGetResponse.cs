namespace Bluegiga.BLE.Responses.Connection 
{
    /// <summary>
    /// Represents a delegate for ChannelMapGet events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ChannelMapGetEventHandler(object sender, ChannelMapGetEventArgs e);

    public class ChannelMapGetEventArgs : global::System.EventArgs
    {
    }
}
