namespace Bluegiga.BLE.Responses.Attributes 
{
    /// <summary>
    /// Represents a delegate for UserWriteResponse events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void UserWriteResponseEventHandler(object sender, UserWriteResponseEventArgs e);

    public class UserWriteResponseEventArgs : global::System.EventArgs
    {
    }
}
