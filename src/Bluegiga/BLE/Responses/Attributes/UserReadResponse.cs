namespace Bluegiga.BLE.Responses.Attributes 
{
    /// <summary>
    /// Represents a delegate for UserReadResponse events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void UserReadResponseEventHandler(object sender, UserReadResponseEventArgs e);

    public class UserReadResponseEventArgs : global::System.EventArgs
    {
    }
}
