namespace Bluegiga.BLE.Responses.GAP 
{
    /// <summary>
    /// Represents a delegate for SetScanParameters events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void SetScanParametersEventHandler(object sender, SetScanParametersEventArgs e);

    public class SetScanParametersEventArgs : global::System.EventArgs
    {
    }
}
