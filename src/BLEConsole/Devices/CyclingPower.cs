using System;
using System.Globalization;
using System.Linq;
using BLEConsole.Constants;
using BLEConsole.Extensions;
using BLEConsole.Interfaces;

namespace BLEConsole.Devices {
	/// <summary>
	/// A power meter: its measurement is flags (UInt16) and the instantaneous power (Int16, W),
	/// then, by flag: bit 0 pedal power balance (byte), bit 2 accumulated torque (UInt16,
	/// 1/32 Nm), bit 4 wheel revolutions (UInt32) and last wheel event time (UInt16, 1/2048 s),
	/// bit 5 crank revolutions and last crank event time (UInt16 each, 1/1024 s). Bit 3 names the
	/// source of the accumulated torque (0 wheel, 1 crank); the torque written is its change over
	/// the revolutions of that source since the previous measurement. A field the flags leave out
	/// is written as 0.
	/// </summary>
	public class CyclingPower : Device, IRequiresWheelCircumference {
		private RevolutionCounter wheel = new RevolutionCounter();
		private RevolutionCounter crank = new RevolutionCounter();
		private ushort? accumulatedTorque;
		private ushort wheelCircumference;

		public override byte[] MeasurementCharacteristicUuid {
			get { return CharacteristicUuids.CyclingPowerMeasurement; }
		}

		public override byte[] MeasurementServiceUuid {
			get { return ServiceUuids.CyclingPower.Reverse().ToArray(); }
		}

		public override byte[] ServiceUuid {
			get { return ServiceUuids.CyclingPower; }
		}

		public override string TypeAbbreviation {
			get { return "pw"; }
		}

		public void SetWheelCircumference(ushort value) {
			wheelCircumference = value;
		}

		protected override void OnConnected() {
			wheel = new RevolutionCounter();
			crank = new RevolutionCounter();
			accumulatedTorque = null;
			base.OnConnected();
		}

		public override void OnAttributeReceived(IAttributeValueEventArgs e) {
			if (e.atthandle != MeasurementAttHandle) {
				return;
			}

			var index = 0;
			var flags = Helper.ToUInt16(e.value, ref index);
			var watts = (short) Helper.ToUInt16(e.value, ref index);
			double torque = 0, speed = 0, cadence = 0;
			ushort? newTorque = null;
			uint wheelChange = 0, crankChange = 0;
			if (flags.IsBitSet(0)) {
				index++;
			}
			if (flags.IsBitSet(2)) {
				newTorque = Helper.ToUInt16(e.value, ref index);
			}
			if (flags.IsBitSet(4)) {
				var revolutions = BitConverter.ToUInt32(e.value, index);
				index += 4;
				speed = RevolutionCounter.ToSpeed(wheel.Update(revolutions, Helper.ToUInt16(e.value, ref index), 2048, uint.MaxValue) ?? 0,
					wheelCircumference);
				wheelChange = wheel.RevolutionChange;
			}
			if (flags.IsBitSet(5)) {
				var revolutions = Helper.ToUInt16(e.value, ref index);
				cadence = Math.Round(crank.Update(revolutions, Helper.ToUInt16(e.value, ref index), 1024, ushort.MaxValue) ?? 0);
				crankChange = crank.RevolutionChange;
			}
			var sourceChange = flags.IsBitSet(3) ? crankChange : wheelChange;
			if (newTorque != null && accumulatedTorque != null && sourceChange > 0) {
				torque = Math.Round((ushort) (newTorque.Value - accumulatedTorque.Value) / 32.0 / sourceChange, 2);
			}
			accumulatedTorque = newTorque;

			Output.WritePower(watts.ToString(CultureInfo.InvariantCulture), speed.ToString(CultureInfo.InvariantCulture),
				cadence.ToString(CultureInfo.InvariantCulture), torque.ToString(CultureInfo.InvariantCulture), Channel, Rssi);
		}
	}
}
