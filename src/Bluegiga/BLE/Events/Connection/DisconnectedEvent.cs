namespace Bluegiga.BLE.Events.Connection 
{
    /// <summary>
    /// Represents a delegate for Disconnected events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void DisconnectedEventHandler(object sender, DisconnectedEventArgs e);

    public class DisconnectedEventArgs : global::System.EventArgs
    {
        public byte connection { get; set; }
        public ushort reason { get; set; }
    }
}
