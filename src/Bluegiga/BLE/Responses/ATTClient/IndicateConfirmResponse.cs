namespace Bluegiga.BLE.Responses.ATTClient 
{
    /// <summary>
    /// Represents a delegate for IndicateConfirm events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void IndicateConfirmEventHandler(object sender, IndicateConfirmEventArgs e);

    public class IndicateConfirmEventArgs : global::System.EventArgs
    {
    }
}
