/*
 * Groups three two-byte characteristic identifiers as static byte arrays, one shared instance per
 * field.
 */
namespace BLEConsole.Constants
{
	public static class CharacteristicUuids
	{
		public static readonly byte[] CyclingPowerMeasurement = { 0x63, 0x2A };
		public static readonly byte[] CyclingSpeedCadenceMeasurement = { 0x5B, 0x2A };
		public static readonly byte[] HeartRateMeasurement = { 0x37, 0x2A };
	}
}
