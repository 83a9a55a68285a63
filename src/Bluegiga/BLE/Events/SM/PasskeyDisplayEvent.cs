namespace Bluegiga.BLE.Events.SM 
{
    /// <summary>
    /// Represents a delegate for PasskeyDisplay events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void PasskeyDisplayEventHandler(object sender, PasskeyDisplayEventArgs e);

    public class PasskeyDisplayEventArgs : global::System.EventArgs
    {
    }
}
