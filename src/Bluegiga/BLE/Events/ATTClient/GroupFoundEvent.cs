namespace Bluegiga.BLE.Events.ATTClient 
{
    /// <summary>
    /// Represents a delegate for GroupFound events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void GroupFoundEventHandler(object sender, GroupFoundEventArgs e);

    public class GroupFoundEventArgs : global::System.EventArgs
    {
        public byte connection { get; set; }
        public ushort start { get; set; }
        public ushort end { get; set; }
        public byte[] uuid { get; set; }
    }
}
