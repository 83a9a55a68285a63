namespace Bluegiga.BLE.Responses.Connection 
{
    /// <summary>
    /// Represents a delegate for GetStatus events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void GetStatusEventHandler(object sender, GetStatusEventArgs e);

    public class GetStatusEventArgs : global::System.EventArgs
    {
    }
}
