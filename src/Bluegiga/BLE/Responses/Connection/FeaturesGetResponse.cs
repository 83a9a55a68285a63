namespace Bluegiga.BLE.Responses.Connection 
{
    /// <summary>
    /// Represents a delegate for FeaturesGet events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void FeaturesGetEventHandler(object sender, FeaturesGetEventArgs e);

    public class FeaturesGetEventArgs : global::System.EventArgs
    {
    }
}
