namespace Bluegiga.BLE.Responses.ATTClient 
{
    /// <summary>
    /// Represents a delegate for ExecuteWrite events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ExecuteWriteEventHandler(object sender, ExecuteWriteEventArgs e);

    public class ExecuteWriteEventArgs : global::System.EventArgs
    {
    }
}
