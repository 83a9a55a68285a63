namespace Bluegiga.BLE.Events.Connection 
{
    /// <summary>
    /// Represents a delegate for VersionInd events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void VersionIndEventHandler(object sender, VersionIndEventArgs e);

    public class VersionIndEventArgs : global::System.EventArgs
    {
    }
}
