namespace Bluegiga.BLE.Responses.ATTClient 
{
    /// <summary>
    /// Represents a delegate for FindInformation events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void FindInformationEventHandler(object sender, FindInformationEventArgs e);

    public class FindInformationEventArgs : global::System.EventArgs
    {
    }
}
