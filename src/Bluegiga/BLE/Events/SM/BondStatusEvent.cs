namespace Bluegiga.BLE.Events.SM 
{
    /// <summary>
    /// Represents a delegate for BondStatus events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void BondStatusEventHandler(object sender, BondStatusEventArgs e);

    public class BondStatusEventArgs : global::System.EventArgs
    {
    }
}
