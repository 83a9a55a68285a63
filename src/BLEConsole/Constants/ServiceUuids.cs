/*
 * Holds four two-byte service identifiers as static readonly byte arrays, each field sharing one
 * array instance with all callers.
 */
namespace BLEConsole.Constants
{
	public static class ServiceUuids
	{
		public static readonly byte[] Battery = { 0x0F, 0x18 };
		public static readonly byte[] CyclingPower = { 0x18, 0x18 };
		public static readonly byte[] CyclingSpeedCadence = { 0x18, 0x16 };
		public static readonly byte[] HeartRate = { 0x18, 0x0D };
	}
}
