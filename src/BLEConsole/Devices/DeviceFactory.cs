/*
 * Gives one factory per device type, each returning a fresh instance on every call, so counters
 * and cached state in a device never carry over between searches.
 */
namespace BLEConsole.Devices {
	/// <summary>
	/// Makes a new device of one type for each search.
	/// </summary>
	public abstract class DeviceFactory {
		public abstract Device GetDevice();
	}

	public class HeartRateFactory : DeviceFactory {
		public override Device GetDevice() {
			return new HeartRate();
		}
	}

	public class SpeedCadenceFactory : DeviceFactory {
		public override Device GetDevice() {
			return new SpeedCadence();
		}
	}

	public class CyclingPowerFactory : DeviceFactory {
		public override Device GetDevice() {
			return new CyclingPower();
		}
	}

	/// <summary>
	/// Kickr derives from CyclingPower, so this yields a power meter too.
	/// </summary>
	public class KickrFactory : DeviceFactory {
		public override Device GetDevice() {
			return new Kickr();
		}
	}

	public class InrideFactory : DeviceFactory {
		public override Device GetDevice() {
			return new InRide();
		}
	}
}
