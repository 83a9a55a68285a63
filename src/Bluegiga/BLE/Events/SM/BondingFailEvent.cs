namespace Bluegiga.BLE.Events.SM 
{
    /// <summary>
    /// Represents a delegate for BondingFail events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void BondingFailEventHandler(object sender, BondingFailEventArgs e);

    public class BondingFailEventArgs : global::System.EventArgs
    {
    }
}
