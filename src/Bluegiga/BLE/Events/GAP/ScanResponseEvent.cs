namespace Bluegiga.BLE.Events.GAP 
{
    /// <summary>
    /// Represents a delegate for ScanResponse events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ScanResponseEventHandler(object sender, ScanResponseEventArgs e);

    public class ScanResponseEventArgs : global::System.EventArgs
    {
        public sbyte rssi { get; set; }
        public byte[] sender { get; set; }
        public byte address_type { get; set; }
        public byte[] data { get; set; }
    }
}
