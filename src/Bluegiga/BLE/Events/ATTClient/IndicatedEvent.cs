namespace Bluegiga.BLE.Events.ATTClient 
{
    /// <summary>
    /// Represents a delegate for Indicated events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void IndicatedEventHandler(object sender, IndicatedEventArgs e);

    public class IndicatedEventArgs : global::System.EventArgs
    {
    }
}
