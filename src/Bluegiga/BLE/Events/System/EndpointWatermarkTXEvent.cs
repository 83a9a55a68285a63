namespace Bluegiga.BLE.Events.System 
{
    /// <summary>
    /// Represents a delegate for EndpointWatermarkTX events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void EndpointWatermarkTXEventHandler(object sender, EndpointWatermarkTXEventArgs e);

    public class EndpointWatermarkTXEventArgs : global::System.EventArgs
    {
    }
}
