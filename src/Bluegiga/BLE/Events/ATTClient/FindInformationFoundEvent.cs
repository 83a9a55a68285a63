namespace Bluegiga.BLE.Events.ATTClient 
{
    /// <summary>
    /// Represents a delegate for FindInformationFound events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void FindInformationFoundEventHandler(object sender, FindInformationFoundEventArgs e);

    public class FindInformationFoundEventArgs : global::System.EventArgs
    {
        public byte connection { get; set; }
        public ushort chrhandle { get; set; }
        public byte[] uuid { get; set; }
    }
}
