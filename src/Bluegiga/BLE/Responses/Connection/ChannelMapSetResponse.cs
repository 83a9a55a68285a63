namespace Bluegiga.BLE.Responses.Connection 
{
    /// <summary>
    /// Represents a delegate for ChannelMapSet events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ChannelMapSetEventHandler(object sender, ChannelMapSetEventArgs e);

    public class ChannelMapSetEventArgs : global::System.EventArgs
    {
    }
}
