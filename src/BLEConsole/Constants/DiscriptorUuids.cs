/*
 * Holds one two-byte descriptor identifier as a static readonly byte array.
 */
namespace BLEConsole.Constants
{
	public static class DiscriptorUuids
	{
		public static readonly byte[] ClientCharacteristicConfiguration = { 0x02, 0x29 };
	}
}
