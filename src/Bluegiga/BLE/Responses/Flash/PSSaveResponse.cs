namespace Bluegiga.BLE.Responses.Flash 
{
    /// <summary>
    /// Represents a delegate for PSSave events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void PSSaveEventHandler(object sender, PSSaveEventArgs e);

    public class PSSaveEventArgs : global::System.EventArgs
    {
    }
}
