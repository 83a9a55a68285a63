namespace Bluegiga.BLE.Responses.GAP 
{
    /// <summary>
    /// Represents a delegate for EndProcedure events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void EndProcedureEventHandler(object sender, EndProcedureEventArgs e);

    public class EndProcedureEventArgs : global::System.EventArgs
    {
    }
}
