/*
 * Groups the connection timeout, interval bounds and latency as ushort compile-time constants.
 */
namespace BLEConsole.Constants
{
	public static class ConnectionParameters
	{
		public const ushort DefaultTimeout = 500;
		public const ushort IntervalMinimum = 60;
		public const ushort IntervalMaximum = 76;
		public const ushort Latency = 0;
	}
}
