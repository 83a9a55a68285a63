namespace Bluegiga.BLE.Events.ATTClient 
{
    /// <summary>
    /// Represents a delegate for AttributeValue events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void AttributeValueEventHandler(object sender, AttributeValueEventArgs e);

    public class AttributeValueEventArgs : global::System.EventArgs, BLEConsole.Interfaces.IAttributeValueEventArgs
    {
        public byte connection { get; set; }
        public ushort atthandle { get; set; }
        public byte type { get; set; }
        public byte[] value { get; set; }
    }
}
