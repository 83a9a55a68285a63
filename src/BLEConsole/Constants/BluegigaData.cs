/*
 * Two-byte values that Device writes to enable notifications or indications.
 */
namespace BLEConsole.Constants {
	internal static class BluegigaData {
		public static readonly byte[] EnableNotificationBytes = new byte[] { 0x01, 0x00 };
		public static readonly byte[] EnableIndicationBytes = new byte[] { 0x02, 0x00 };
	}
}
