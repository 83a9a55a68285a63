/*
 * Reads the bytes the serial port reports as waiting into a new array whose length is that
 * reported count.
 */
using System.IO.Ports;

namespace BLEConsole.Extensions
{
    internal static class SerialPortExtensions
    {
        public static byte[] ReadBytes(this SerialPort serialPort)
        {
            int length = serialPort.BytesToRead;
            byte[] buffer = new byte[length];
            serialPort.Read(buffer, 0, length);
            return buffer;
        }
    }
}
