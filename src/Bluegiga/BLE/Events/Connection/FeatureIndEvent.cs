namespace Bluegiga.BLE.Events.Connection 
{
    /// <summary>
    /// Represents a delegate for FeatureInd events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void FeatureIndEventHandler(object sender, FeatureIndEventArgs e);

    public class FeatureIndEventArgs : global::System.EventArgs
    {
    }
}
