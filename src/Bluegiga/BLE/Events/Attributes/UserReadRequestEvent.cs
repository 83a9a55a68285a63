namespace Bluegiga.BLE.Events.Attributes 
{
    /// <summary>
    /// Represents a delegate for UserReadRequest events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void UserReadRequestEventHandler(object sender, UserReadRequestEventArgs e);

    public class UserReadRequestEventArgs : global::System.EventArgs
    {
    }
}
