namespace Bluegiga.BLE.Responses.ATTClient 
{
    /// <summary>
    /// Represents a delegate for FindByTypeValue events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void FindByTypeValueEventHandler(object sender, FindByTypeValueEventArgs e);

    public class FindByTypeValueEventArgs : global::System.EventArgs
    {
    }
}
