namespace Bluegiga.BLE.Responses.Hardware 
{
    /// <summary>
    /// Represents a delegate for I2CWrite events.
    /// </summary>
    /// <param name="sender">Source of this event.</param>
    /// <param name="e">Event arguments for the event.</param>
    public delegate void I2CWriteEventHandler(object sender, I2CWriteEventArgs e);

    public class I2CWriteEventArgs : global::System.EventArgs
    {
    }
}
