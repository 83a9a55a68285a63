using System;
using System.Globalization;
using System.Linq;
using BLEConsole.Interfaces;

namespace BLEConsole.Devices {
	/// <summary>
	/// A Kinetic inRide power sensor. Byte layout, little-endian:
	/// - power characteristic (notified): watts, UInt16.
	/// - control point (written, answers indicated):
	///   SetKurtConfig writes 0x01, has pro flywheel (0/1), spindown enabled (0/1);
	///   the answer is 0x01, status (0 success, else failure);
	///   a spindown result is 0x02, the spindown value (UInt32).
	/// </summary>
	public class InRide : Device {
		private const byte SetConfig = 0x01;
		private const byte SpindownResult = 0x02;

		private bool hasProFlywheel;
		private bool spindownEnabled;

		public override byte[] ControlPointUuid {
			get { return Uuid(0x02); }
		}

		public override byte[] MeasurementCharacteristicUuid {
			get { return Uuid(0x01); }
		}

		public override byte[] MeasurementServiceUuid {
			get { return Uuid(0x00); }
		}

		public override byte[] ServiceUuid {
			get { return Uuid(0x00).Reverse().ToArray(); }
		}

		public override string TypeAbbreviation {
			get { return "pw"; }
		}

		/// <summary>
		/// E94101xx-B434-446B-B5CC-36592FC4C724, low byte first.
		/// </summary>
		private static byte[] Uuid(byte id) {
			return new byte[] {0x24, 0xC7, 0xC4, 0x2F, 0x59, 0x36, 0xCC, 0xB5, 0x6B, 0x44, 0x34, 0xB4, id, 0x01, 0x41, 0xE9};
		}

		public void SetKurtConfig(bool hasFlywheel, bool enableSpindown) {
			hasProFlywheel = hasFlywheel;
			spindownEnabled = enableSpindown;
			Channel.InvokeWriteAttributeCommand(ControlPointAttHandle,
				new byte[] {SetConfig, (byte) (hasFlywheel ? 1 : 0), (byte) (enableSpindown ? 1 : 0)});
		}

		public override void OnAttributeReceived(IAttributeValueEventArgs e) {
			var index = 0;
			if (e.atthandle == MeasurementAttHandle) {
				Output.WritePower(Helper.ToUInt16(e.value, ref index).ToString(CultureInfo.InvariantCulture), "0", "0", "0", Channel, Rssi);
			}
			else if (e.atthandle == ControlPointAttHandle && e.value[0] == SetConfig) {
				Output.WriteInRideParamsSet(e.connection, hasProFlywheel, spindownEnabled, e.value[1] == 0);
			}
			else if (e.atthandle == ControlPointAttHandle && e.value[0] == SpindownResult) {
				Output.WriteSpindown(BitConverter.ToUInt32(e.value, 1), e.connection);
			}
		}
	}
}
