namespace Bluegiga.BLE.Responses.Hardware 
{
    /// <summary>
    /// Represents a delegate for ADCRead events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void ADCReadEventHandler(object sender, ADCReadEventArgs e);

    public class ADCReadEventArgs : global::System.EventArgs
    {
    }
}
