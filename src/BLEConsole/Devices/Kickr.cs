using BLEConsole.Interfaces;

namespace BLEConsole.Devices {
	/// <summary>
	/// A Kickr trainer: a power meter with the Wahoo trainer control point, on which indications
	/// are enabled; their answers go to the control point, measurements to power records.
	/// </summary>
	public class Kickr : CyclingPower {
		// A026E005-0A7D-4AB3-97FA-F1500F9FEB8B, low byte first
		private static readonly byte[] TrainerControlPointUuid =
			{0x8B, 0xEB, 0x9F, 0x0F, 0x50, 0xF1, 0xFA, 0x97, 0xB3, 0x4A, 0x7D, 0x0A, 0x05, 0xE0, 0x26, 0xA0};

		private CyclingPowerKickrControlPoint controlPoint;

		public Kickr() {
			NameMask = "kickr";
		}

		public override byte[] ControlPointUuid {
			get { return TrainerControlPointUuid; }
		}

		protected override void OnConnected() {
			controlPoint = new CyclingPowerKickrControlPoint(Channel, ControlPointAttHandle);
			base.OnConnected();
		}

		public override void OnAttributeReceived(IAttributeValueEventArgs e) {
			if (controlPoint != null && e.atthandle == ControlPointAttHandle) {
				controlPoint.HandleReceive(e);
			}
			else {
				base.OnAttributeReceived(e);
			}
		}

		public void SetLoad(ushort watts) {
			controlPoint?.SetLoad(watts);
		}

		public void SetLevel(CyclingPowerTypes.TrainerLevel level) {
			controlPoint?.SetStandardMode(level);
		}

		public void SetResistance(float scale) {
			controlPoint?.SetResistanceMode(scale);
		}

		public void InitSpindown() {
			controlPoint?.SetTrainerSpindownMode();
		}
	}
}
