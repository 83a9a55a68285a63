namespace Bluegiga.BLE.Responses.System 
{
    /// <summary>
    /// Represents a delegate for GetInfo events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void GetInfoEventHandler(object sender, GetInfoEventArgs e);

    public class GetInfoEventArgs : global::System.EventArgs
    {
        public ushort major { get; set; }
        public ushort minor { get; set; }
        public ushort patch { get; set; }
        public ushort build { get; set; }
        public ushort ll_version { get; set; }
        public byte protocol_version { get; set; }
        public byte hw { get; set; }
    }
}
