namespace Bluegiga.BLE.Responses.ATTClient 
{
    /// <summary>
    /// Represents a delegate for AttributeWrite events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void AttributeWriteEventHandler(object sender, AttributeWriteEventArgs e);

    public class AttributeWriteEventArgs : global::System.EventArgs
    {
    }
}
