namespace Bluegiga.BLE.Events.SM 
{
    /// <summary>
    /// Represents a delegate for PasskeyRequest events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void PasskeyRequestEventHandler(object sender, PasskeyRequestEventArgs e);

    public class PasskeyRequestEventArgs : global::System.EventArgs
    {
    }
}
