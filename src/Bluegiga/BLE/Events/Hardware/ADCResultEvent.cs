namespace Bluegiga.BLE.Events.Hardware 
{
    /// <summary>
    /// Represents a delegate for ADCResult events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ADCResultEventHandler(object sender, ADCResultEventArgs e);

    public class ADCResultEventArgs : global::System.EventArgs
    {
    }
}
