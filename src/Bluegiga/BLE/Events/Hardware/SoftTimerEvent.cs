namespace Bluegiga.BLE.Events.Hardware 
{
    /// <summary>
    /// Represents a delegate for SoftTimer events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void SoftTimerEventHandler(object sender, SoftTimerEventArgs e);

    public class SoftTimerEventArgs : global::System.EventArgs
    {
    }
}
