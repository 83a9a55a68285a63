namespace Bluegiga.BLE.Events.ATTClient 
{
    /// <summary>
    /// Represents a delegate for AttributeFound events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void AttributeFoundEventHandler(object sender, AttributeFoundEventArgs e);

    public class AttributeFoundEventArgs : global::System.EventArgs
    {
    }
}
