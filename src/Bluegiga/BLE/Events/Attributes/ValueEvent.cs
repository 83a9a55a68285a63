namespace Bluegiga.BLE.Events.Attributes 
{
    /// <summary>
    /// Represents a delegate for Value events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ValueEventHandler(object sender, ValueEventArgs e);

    public class ValueEventArgs : global::System.EventArgs
    {
    }
}
