/*
 * Holds the known devices and a wheel circumference that defaults to 2096; Terminate raises
 * Terminated, which Program uses to end its input loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLEConsole.Devices;

namespace BLEConsole
{
	public class Session
	{
		const ushort DefaultWheelCircumference = 2096;

		public Session()
		{
			Devices = new List<Device>();
			WheelCircumferenceMM = DefaultWheelCircumference;
		}

		public List<Device> Devices { get; private set; }
		public ushort WheelCircumferenceMM { get; set; }

		public event EventHandler<EventArgs> Terminated;

		protected virtual void OnTerminated(EventArgs e)
		{
			var handler = Terminated;
			if (handler != null) handler(this, e);
		}

		public Device GetDevice(byte channel)
		{
			// Skips devices with no channel and returns the first match, or null when no device
			// has that number.
			return Devices.FirstOrDefault(x => x.Channel != null && x.Channel.Number == channel);
		}
		public void Terminate()
		{
			OnTerminated(EventArgs.Empty);
		}
	}
}
