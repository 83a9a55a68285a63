namespace Bluegiga.BLE.Events.ATTClient 
{
    /// <summary>
    /// Represents a delegate for ProcedureCompleted events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ProcedureCompletedEventHandler(object sender, ProcedureCompletedEventArgs e);

    public class ProcedureCompletedEventArgs : global::System.EventArgs
    {
        public byte connection { get; set; }
        public ushort result { get; set; }
        public ushort chrhandle { get; set; }
    }
}
