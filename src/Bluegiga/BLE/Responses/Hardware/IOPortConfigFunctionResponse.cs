namespace Bluegiga.BLE.Responses.Hardware 
{
    /// <summary>
    /// Represents a delegate for IOPortConfigFunction events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void IOPortConfigFunctionEventHandler(object sender, IOPortConfigFunctionEventArgs e);

    public class IOPortConfigFunctionEventArgs : global::System.EventArgs
    {
    }
}
