using System.Linq;
using BLEConsole.Constants;
using BLEConsole.Extensions;
using BLEConsole.Interfaces;

namespace BLEConsole.Devices {
	/// <summary>
	/// A heart rate monitor: its measurement is a flags byte, then the rate as a byte, or as a
	/// UInt16 when flag bit 0 is set; bit 1 is sensor contact detected, bit 2 contact supported.
	/// </summary>
	public class HeartRate : Device {
		public override byte[] MeasurementCharacteristicUuid {
			get { return CharacteristicUuids.HeartRateMeasurement; }
		}

		public override byte[] MeasurementServiceUuid {
			get { return ServiceUuids.HeartRate.Reverse().ToArray(); }
		}

		public override byte[] ServiceUuid {
			get { return ServiceUuids.HeartRate; }
		}

		public override string TypeAbbreviation {
			get { return "hr"; }
		}

		public ushort Rate { get; private set; }

		public bool SensorContactSupported { get; private set; }

		public bool SensorContactDetected { get; private set; }

		public override void OnAttributeReceived(IAttributeValueEventArgs e) {
			if (e.atthandle != MeasurementAttHandle) {
				return;
			}

			var flags = e.value[0];
			var index = 1;
			Rate = flags.IsBitSet(0) ? Helper.ToUInt16(e.value, ref index) : e.value[1];
			SensorContactDetected = flags.IsBitSet(1);
			SensorContactSupported = flags.IsBitSet(2);
			Output.Write(this);
		}
	}
}
