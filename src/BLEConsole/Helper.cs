using System;
using System.Linq;
using System.Runtime.InteropServices;
using BLEConsole.Constants;

namespace BLEConsole
{
	public static class Helper
	{
		private const byte VK_SHIFT = 0x10;
		private const uint KEYEVENTF_KEYUP = 0x0002;

		/// <summary>
		/// Windows' key-press call.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

		/// <summary>
		/// Bytes as upper-case hex pairs split by spaces, e.g. "AA BB CC".
		/// </summary>
		public static string ByteArrayToHexString(byte[] bytes)
		{
			return string.Join(" ", bytes.Select(x => x.ToString("X2")));
		}

		public static byte[] HexStringToByteArray(string hex)
		{
			return hex.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries).Select(x => Convert.ToByte(x, 16)).ToArray();
		}

		/// <summary>
		/// The type abbreviation of an advertised service UUID, high byte first; null for others.
		/// </summary>
		public static string GetDeviceTypeByServiceId(byte[] serviceId)
		{
			if (serviceId.SequenceEqual(ServiceUuids.HeartRate)) return "hr";
			if (serviceId.SequenceEqual(ServiceUuids.CyclingSpeedCadence)) return "spcd";
			if (serviceId.SequenceEqual(ServiceUuids.CyclingPower)) return "pw";
			return null;
		}

		/// <summary>
		/// Reads a little-endian UInt16 at index and moves the index past it.
		/// </summary>
		public static ushort ToUInt16(byte[] data, ref int index)
		{
			index += 2;
			return (ushort)(data[index - 2] | data[index - 1] << 8);
		}

		public static void PressShift()
		{
			keybd_event(VK_SHIFT, 0, 0, UIntPtr.Zero);
			keybd_event(VK_SHIFT, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
		}
	}
}
