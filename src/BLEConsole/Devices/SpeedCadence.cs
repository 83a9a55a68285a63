using System;
using System.Linq;
using BLEConsole.Constants;
using BLEConsole.Extensions;
using BLEConsole.Interfaces;

namespace BLEConsole.Devices {
	/// <summary>
	/// A speed and cadence sensor: its measurement is a flags byte, then with bit 0 the wheel
	/// revolutions (UInt32) and last wheel event time (UInt16, 1/1024 s), with bit 1 the crank
	/// revolutions and last crank event time (UInt16 each, 1/1024 s).
	/// </summary>
	public class SpeedCadence : Device, IRequiresWheelCircumference {
		private RevolutionCounter wheel = new RevolutionCounter();
		private RevolutionCounter crank = new RevolutionCounter();
		private ushort wheelCircumference;

		public override byte[] MeasurementCharacteristicUuid {
			get { return CharacteristicUuids.CyclingSpeedCadenceMeasurement; }
		}

		public override byte[] MeasurementServiceUuid {
			get { return ServiceUuids.CyclingSpeedCadence.Reverse().ToArray(); }
		}

		public override byte[] ServiceUuid {
			get { return ServiceUuids.CyclingSpeedCadence; }
		}

		public override string TypeAbbreviation {
			get { return "spcd"; }
		}

		/// <summary>
		/// Speed in km/h.
		/// </summary>
		public double Speed { get; private set; }

		/// <summary>
		/// Cadence in rpm.
		/// </summary>
		public int Cadence { get; private set; }

		/// <summary>
		/// True when the last measurement had no new wheel event.
		/// </summary>
		public bool IsStopping { get; private set; }

		/// <summary>
		/// True when the last measurement had no new crank event.
		/// </summary>
		public bool IsCoasting { get; private set; }

		public float Tempurature { get; private set; }

		public void SetWheelCircumference(ushort value) {
			wheelCircumference = value;
		}

		protected override void OnConnected() {
			wheel = new RevolutionCounter();
			crank = new RevolutionCounter();
			base.OnConnected();
		}

		public override void OnAttributeReceived(IAttributeValueEventArgs e) {
			if (e.atthandle != MeasurementAttHandle) {
				return;
			}

			var flags = e.value[0];
			var index = 1;
			double? wheelRpm = null, crankRpm = null;
			if (flags.IsBitSet(0)) {
				var revolutions = BitConverter.ToUInt32(e.value, index);
				index += 4;
				wheelRpm = wheel.Update(revolutions, Helper.ToUInt16(e.value, ref index), 1024, uint.MaxValue);
			}
			if (flags.IsBitSet(1)) {
				var revolutions = Helper.ToUInt16(e.value, ref index);
				crankRpm = crank.Update(revolutions, Helper.ToUInt16(e.value, ref index), 1024, ushort.MaxValue);
			}

			IsStopping = wheelRpm == null;
			if (wheelRpm != null) {
				Speed = RevolutionCounter.ToSpeed(wheelRpm.Value, wheelCircumference);
			}
			IsCoasting = crankRpm == null;
			if (crankRpm != null) {
				Cadence = (int) Math.Round(crankRpm.Value);
			}
			Output.Write(this);
		}
	}

	/// <summary>
	/// The last cumulative revolutions and event time of a wheel or a crank. Both counters wrap
	/// around on the sensor, so differences are taken modulo their size.
	/// </summary>
	public class RevolutionCounter {
		private uint revolutions;
		private ushort eventTime;
		private bool hasPrevious;

		/// <summary>
		/// Revolutions since the previous measurement; 0 for the first one.
		/// </summary>
		public uint RevolutionChange { get; private set; }

		/// <summary>
		/// Revolutions per minute since the previous measurement; null for the first one and when
		/// the event time has not moved (no new revolution).
		/// </summary>
		public double? Update(uint newRevolutions, ushort newEventTime, int ticksPerSecond, uint revolutionMask) {
			var revolutionChange = unchecked(newRevolutions - revolutions) & revolutionMask;
			var timeChange = (ushort) (newEventTime - eventTime);
			var hadPrevious = hasPrevious;
			revolutions = newRevolutions;
			eventTime = newEventTime;
			hasPrevious = true;
			RevolutionChange = hadPrevious ? revolutionChange : 0;

			if (!hadPrevious || timeChange == 0) {
				return null;
			}
			return revolutionChange * 60.0 * ticksPerSecond / timeChange;
		}

		/// <summary>
		/// Speed in km/h, to two decimals, of a wheel turning at rpm.
		/// </summary>
		public static double ToSpeed(double rpm, ushort wheelCircumferenceMM) {
			return Math.Round(rpm * wheelCircumferenceMM * 60 / 1000000, 2);
		}
	}
}
