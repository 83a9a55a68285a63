/*
 * Groups integer constants for serial port speed and read and write timeouts.
 */
namespace BLEConsole.Constants
{
	public static class SerialConfiguration
	{
		public const int BaudRate = 115200;
		public const int ReadTimeout = 1000;
		public const int WriteTimeout = 1000;
	}
}
