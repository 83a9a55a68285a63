namespace Bluegiga.BLE.Events.System 
{
    /// <summary>
    /// Represents a delegate for NoLicenseKey events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void NoLicenseKeyEventHandler(object sender, NoLicenseKeyEventArgs e);

    public class NoLicenseKeyEventArgs : global::System.EventArgs
    {
    }
}
