namespace Bluegiga.BLE.Events.System 
{
    /// <summary>
    /// Represents a delegate for EndpointWatermarkRX events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void EndpointWatermarkRXEventHandler(object sender, EndpointWatermarkRXEventArgs e);

    public class EndpointWatermarkRXEventArgs : global::System.EventArgs
    {
    }
}
