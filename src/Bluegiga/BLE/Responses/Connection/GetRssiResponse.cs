namespace Bluegiga.BLE.Responses.Connection 
{
    /// <summary>
    /// Represents a delegate for GetRssi events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void GetRssiEventHandler(object sender, GetRssiEventArgs e);

    public class GetRssiEventArgs : global::System.EventArgs
    {
        public byte connection { get; set; }
        public sbyte rssi { get; set; }
    }
}
