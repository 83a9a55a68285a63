namespace Bluegiga.BLE.Responses.GAP 
{
    /// <summary>
    /// Represents a delegate for SetAdvParameters events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void SetAdvParametersEventHandler(object sender, SetAdvParametersEventArgs e);

    public class SetAdvParametersEventArgs : global::System.EventArgs
    {
    }
}
