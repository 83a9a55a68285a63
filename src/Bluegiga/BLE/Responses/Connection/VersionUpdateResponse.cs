namespace Bluegiga.BLE.Responses.Connection 
{
    /// <summary>
    /// Represents a delegate for VersionUpdate events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void VersionUpdateEventHandler(object sender, VersionUpdateEventArgs e);

    public class VersionUpdateEventArgs : global::System.EventArgs
    {
    }
}
