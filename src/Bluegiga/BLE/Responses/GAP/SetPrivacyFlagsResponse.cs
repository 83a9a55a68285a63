namespace Bluegiga.BLE.Responses.GAP 
{
    /// <summary>
    /// Represents a delegate for SetPrivacyFlags events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void SetPrivacyFlagsEventHandler(object sender, SetPrivacyFlagsEventArgs e);

    public class SetPrivacyFlagsEventArgs : global::System.EventArgs
    {
    }
}
