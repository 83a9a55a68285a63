namespace Bluegiga.BLE.Responses.Flash 
{
    /// <summary>
    /// Represents a delegate for PSDump events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void PSDumpEventHandler(object sender, PSDumpEventArgs e);

    public class PSDumpEventArgs : global::System.EventArgs
    {
    }
}
