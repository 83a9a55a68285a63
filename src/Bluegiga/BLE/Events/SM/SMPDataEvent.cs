namespace Bluegiga.BLE.Events.SM 
{
    /// <summary>
    /// Represents a delegate for SMPData events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void SMPDataEventHandler(object sender, SMPDataEventArgs e);

    public class SMPDataEventArgs : global::System.EventArgs
    {
    }
}
