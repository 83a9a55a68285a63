namespace Bluegiga.BLE.Responses.Hardware 
{
    /// <summary>
    /// Represents a delegate for I2CRead events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void I2CReadEventHandler(object sender, I2CReadEventArgs e);

    public class I2CReadEventArgs : global::System.EventArgs
    {
    }
}
