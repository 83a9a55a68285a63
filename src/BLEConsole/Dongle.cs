/*
 * Runs a serial-attached BLE adapter through BGLib. Bytes arriving on the port are fed to the
 * BGLib parser, whose events come back to the handlers here. Attach finds a matching port through
 * WMI, opens it, resets the adapter and requests its version. ScanForDevices adds a Device to the
 * Session and either connects to a known address or starts scanning. Scan responses are parsed for
 * service UUIDs and names, kept in DiscoveredDevices, and matched against searching devices to
 * start a direct connect. When a connection completes, its address is stored and its primary
 * services are read, and each matching service group hands the Device its channel and handle
 * range, after which Device runs the rest of the sequence.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Text;
using BLEConsole.Constants;
using BLEConsole.Devices;
using BLEConsole.Extensions;
using BLEConsole.Interfaces;
using Bluegiga;
using Bluegiga.BLE.Events.ATTClient;
using Bluegiga.BLE.Events.Connection;
using Bluegiga.BLE.Events.GAP;
using Bluegiga.BLE.Responses.System;

namespace BLEConsole {
	public class Dongle : IDongle {
		/// <summary>
		/// Holds the hex address of each connection number from 0 to 7, and is used to tie found
		/// service groups back to a Device.
		/// </summary>
		private readonly string[] DeviceAddresses = new string[8];

		/// <summary>
		/// Keyed by the advertiser's hex address. An entry is created on the first response that
		/// has a recognised service, and after that only its name is filled in.
		/// </summary>
		private readonly IDictionary<string, Device> DiscoveredDevices = new Dictionary<string, Device>();

		/// <summary>
		/// Maps port id to a description; Attach opens only the first entry.
		/// </summary>
		private readonly Dictionary<string, string> PortMap = new Dictionary<string, string>();

		private const string UNKNOWN_NAME = "Unknown";

		/// <summary>
		/// Values above this are search handles of devices with no connection yet. Disconnect
		/// treats values up to it as connection numbers.
		/// </summary>
		private const int MinimumSearchHandle = 100;

		/// <summary>
		/// CONNECT_PW and CONNECT_STAGE_ONE share the same device type, so ScanForDevices lets only
		/// one of them be active at a time.
		/// </summary>
		private static readonly Dictionary<Input, DeviceFactory> Factories =
			new Dictionary<Input, DeviceFactory> {{Input.CONNECT_HR, new HeartRateFactory()}, {Input.CONNECT_SC, new SpeedCadenceFactory()}
			                                     , {Input.CONNECT_PW, new CyclingPowerFactory()}, {Input.CONNECT_INRIDE, new InrideFactory()}
			                                     , {Input.CONNECT_KICKR, new KickrFactory()}, {Input.CONNECT_STAGE_ONE, new CyclingPowerFactory()}};

		public Dongle(BGLib bgLib) {
			if (bgLib == null) {
				throw new ArgumentNullException("bgLib");
			}

			Bglib = bgLib;

			State = DongleState.StandBy;
			Channels = new ChannelFactory(this);

			Session = new Session();

			// RTS/CTS handshake with 8 data bits, one stop bit and no parity.
			SerialPort = new SerialPort {
				Handshake = Handshake.RequestToSend, BaudRate = SerialConfiguration.BaudRate, DataBits = 8, StopBits = StopBits.One, Parity = Parity.None
			};
			SerialPort.DataReceived += DataReceivedHandler;
			SerialPort.ErrorReceived += ErrorReceivedHandler;

			Bglib.BLEEventATTClientGroupFound += ATTClientGroupFoundEvent;
			Bglib.BLEEventConnectionStatus += ConnectionStatusEvent;
			Bglib.BLEEventGAPScanResponse += GAPScanResponseEvent;
			Bglib.BLEResponseSystemGetInfo += GetInfoEvent;
		}

		public BGLib Bglib { get; private set; }

		public ChannelFactory Channels { get; private set; }

		public bool IsAttached { get; set; }

		public SerialPort SerialPort { get; private set; }

		public Session Session { get; private set; }

		public DongleState State { get; set; }

		/// <summary>
		/// Any exception while opening or initialising leaves the dongle detached and reports the
		/// version as not attached.
		/// </summary>
		public void Attach() {
			Locate();

			if (!PortMap.Any()) {
				Output.Log("No Devices Found ", ErrorCodes.DebugLevel.Info);
				Output.WriteVersion(Program.AppVersion, false, false);
				return;
			}

			SerialPort.PortName = PortMap.First().Key;
			SerialPort.ReadTimeout = SerialConfiguration.ReadTimeout;
			SerialPort.WriteTimeout = SerialConfiguration.WriteTimeout;

			try {
				SerialPort.Open();
				Output.Log("Port opened " + SerialPort.PortName, ErrorCodes.DebugLevel.Info);
				IsAttached = true;

				// The reset goes first, so that it cannot undo a command that follows the attach.
				Reset();
				GetVersion();
			}
			catch {
				IsAttached = false;
				Output.WriteVersion(Program.AppVersion, false, false);
			}
		}

		/// <summary>
		/// The group's handle range becomes the device's search range, and FindingServices makes
		/// the next ProcedureCompleted call OnCompletedFindingServices.
		/// </summary>
		private void ATTClientGroupFoundEvent(object sender, GroupFoundEventArgs e) {
			foreach (
				var device in
					Session.Devices.Where(
						x => x.MeasurementServiceUuid.SequenceEqual(e.uuid) && x.Id == DeviceAddresses[e.connection])) {
				device.Channel = Channels.Get(e.connection);
				device.State = DeviceState.FindingServices;
				device.SearchStartAttHandle = e.start;
				device.SearchEndAttHandle = e.end;
			}
		}

		private void ConnectionStatusEvent(object sender, StatusEventArgs e) {
			// Continues only when both flag bits 0x1 and 0x4 are set.
			if ((e.flags & 0x5) != 0x5)
				return;

			DeviceAddresses[e.connection] = Helper.ByteArrayToHexString(e.address);

			// Reads every handle from 0x0001 to 0xFFFF, grouped by type 0x2800 (the GATT primary
			// service declaration, sent little-endian).
			SendCommand(Bglib.BLECommandATTClientReadByGroupType(e.connection, 0x0001, 0xFFFF, new byte[] {0x00, 0x28}));

			// Scanning resumes if other devices are still searching, and otherwise the dongle goes
			// to StandBy.
			if (!StartScanning()) {
				State = DongleState.StandBy;
			}
		}

		private void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e) {
			if (!SerialPort.IsOpen) {
				return;
			}

			foreach (byte c in SerialPort.ReadBytes()) {
				Bglib.Parse(c);
			}
		}

		/// <summary>
		/// Reset writes commands to the port, so it has to come before Close.
		/// </summary>
		public void Detach() {
			if (!IsAttached) {
				return;
			}

			Reset();
			System.Threading.Thread.Sleep(1000);
			SerialPort.Close();
			Output.Log("Port closed: " + SerialPort.PortName, ErrorCodes.DebugLevel.Info);
			IsAttached = false;
		}

		/// <summary>
		/// An empty id matches any address; otherwise spaces and case are ignored, so "AA BB"
		/// matches "aabb".
		/// </summary>
		private static bool DeviceIdMatches(string id, string foundId) {
			return String.IsNullOrEmpty(id) ||
			       String.Equals(foundId.Replace(" ", ""), id.Replace(" ", ""), StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// A value up to 100 is treated as a connection number: the radio link is closed and the
		/// devices on that channel are removed. A larger value removes only the device holding that
		/// search handle, with no command sent, so 101 drops a device that is still searching.
		/// </summary>
		public void Disconnect(byte connection) {
			Func<Device, bool> matches = x => x.SearchHandle == connection;
			if (connection <= MinimumSearchHandle) {
				matches = x => x.Channel != null && x.Channel.Number == connection;
				SendCommand(Bglib.BLECommandConnectionDisconnect(connection));
			}

			foreach (var device in Session.Devices.Where(matches).ToList()) {
				device.Disconnect();
				Session.Devices.Remove(device);
			}
		}

		private static void ErrorReceivedHandler(object sender, SerialErrorReceivedEventArgs e) {
			Output.Log((int) e.EventType, e.EventType.ToString(), ErrorCodes.DebugLevel.Error);
		}

		private void GAPScanResponseEvent(object sender, ScanResponseEventArgs e) {
			var name = UNKNOWN_NAME;
			var ad_services = new List<byte[]>();
			var raw_ad_data = new byte[] {};
			var raw_ad_index = 0;
			var raw_ad_numFill = 0;

			// parse advertisement packets
			for (var i = 0; i < e.data.Length; i++) {
				// Each block is length-prefixed, so data 03 03 0D 18 gives a three-byte block of
				// type 0x03. A zero length byte is skipped, and a block cut short at the end is
				// dropped.
				if (raw_ad_numFill == 0) {
					// beginning of an advertisement block
					raw_ad_numFill = e.data[i];
					raw_ad_data = new byte[e.data[i]];
					raw_ad_index = i + 1;
				}
				else {
					// middle of advertisement block; store value and decrement counter
					raw_ad_data[i - raw_ad_index] = e.data[i];
					raw_ad_numFill--;

					if (raw_ad_numFill == 0) {
						// end of advertisement block; do something with it
						switch (raw_ad_data[0]) {
							case 0x02:
							case 0x03:
								// Only the first UUID in each list is kept, reversed from
								// little-endian so 0D 18 becomes 18 0D, to match the ServiceUuid
								// byte order.
								ad_services.Add(raw_ad_data.Skip(1).Take(2).Reverse().ToArray());
								break;

							case 0x04:
							case 0x05:
								ad_services.Add(raw_ad_data.Skip(1).Take(4).Reverse().ToArray());
								break;

							case 0x06:
							case 0x07:
								ad_services.Add(raw_ad_data.Skip(1).Take(16).Reverse().ToArray());
								break;

							case 0x09:
								// Type 0x09 is the complete local name, decoded after the type
								// byte.
								name = Encoding.UTF8.GetString(raw_ad_data, 1, raw_ad_data.Length - 1);
								break;
						}
					}
				}
			}

			var id = Helper.ByteArrayToHexString(e.sender);

			// Only the first recognised service type creates a device, because of the break. If no
			// type is recognised nothing is stored, and later responses try again.
			if (!DiscoveredDevices.ContainsKey(id)) {
				var types = from x in ad_services
				            let deviceType = Helper.GetDeviceTypeByServiceId(x)
				            where !String.IsNullOrEmpty(deviceType)
				            select deviceType;

				foreach (var type in types) {
					DeviceFactory factory;
					switch (type) {
						case "hr":
							factory = new HeartRateFactory();
							break;

						case "spcd":
							factory = new SpeedCadenceFactory();
							break;

						case "pw":
							factory = new CyclingPowerFactory();
							break;

						default:
							Output.Log("Invalid Device Type", ErrorCodes.DebugLevel.Warn);
							factory = new CyclingPowerFactory();
							break;
					}

					var creatingDevice = factory.GetDevice();
					creatingDevice.Name = name;
					creatingDevice.Id = id;
					DiscoveredDevices.Add(creatingDevice.Id, creatingDevice);

					// A device with no name yet is reported later, when a response carries its
					// name.
					if (name != UNKNOWN_NAME) {
						Output.WriteDeviceDiscovered(creatingDevice.TypeAbbreviation, creatingDevice.Id, null, creatingDevice.Name);
					}
					break;
				}
			}
			else if (DiscoveredDevices[id].Name == UNKNOWN_NAME && name != UNKNOWN_NAME) {
				var discovered = DiscoveredDevices[id];
				discovered.Name = name;
				Output.WriteDeviceDiscovered(discovered.TypeAbbreviation, id, null, discovered.Name);
			}

			// The name is lowercased before the Contains check, but the mask is not.
			foreach (var device in
				Session.Devices.Where(
					x => x.State == DeviceState.Searching && ad_services.Any(a => a.SequenceEqual(x.ServiceUuid)))) {
				if (!String.IsNullOrEmpty(device.NameMask) && !name.ToLower().Contains(device.NameMask)) {
					continue;
				}

				// A connect starts only once the address has a known name. The device moves to
				// Connecting, so later responses no longer select it.
				if (DiscoveredDevices.ContainsKey(id) && DiscoveredDevices[id].Name != UNKNOWN_NAME && DeviceIdMatches(device.Id, id)) {
					device.Id = id;
					device.Rssi = e.rssi;
					device.Name = DiscoveredDevices[id].Name;
					device.State = DeviceState.Connecting;
					device.AddressType = e.address_type;
					SendCommand(Bglib.BLECommandGAPConnectDirect(e.sender, e.address_type, ConnectionParameters.IntervalMinimum,
						ConnectionParameters.IntervalMaximum, ConnectionParameters.DefaultTimeout, ConnectionParameters.Latency));
					State = DongleState.Connecting;
				}
			}
		}

		private void GetInfoEvent(object sender, GetInfoEventArgs e) {
			Output.Log(Program.AppVersion + " build:" + e.build + " major:" + e.major + " minor: " + e.minor +
			           " patch: " + e.patch + " ll_version: " + e.ll_version + " prot_ver: " + e.protocol_version + " hw: " + e.hw,
				ErrorCodes.DebugLevel.Debug);
			// Reports the version as attached.
			Output.WriteVersion(Program.AppVersion, true, false);
		}

		public void GetVersion() {
			if (IsAttached) {
				SendCommand(Bglib.BLECommandSystemGetInfo());
			}
		}

		/// <summary>
		/// Lists the serial ports whose WMI caption contains the adapter name. Only
		/// ManagementException is caught here.
		/// </summary>
		private void Locate() {
			PortMap.Clear();
			try {
				using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_SerialPort")) {
					foreach (var o in searcher.Get()) {
						var port = (ManagementObject) o;

						if (port["Caption"].ToString().Contains("Bluegiga")) {
							PortMap.Add(String.Format("{0}", port["DeviceID"]),
								String.Format("{0} - {1}", port["DeviceID"], port["Caption"]));
						}
					}
				}

				foreach (var port in PortMap) {
					Output.Log("found device on port: " + port.Key + " value: " + port.Value, ErrorCodes.DebugLevel.Info);
				}
			}
			catch (ManagementException e) {
				Output.Log("Error " + e.Message, ErrorCodes.DebugLevel.Error);
			}
		}

		/// <summary>
		/// First disconnects devices by their channel number, then sends a disconnect for every
		/// connection from 0 to 7, whether or not it is in use. Devices without a channel are
		/// dropped only by the final Clear.
		/// </summary>
		public void Reset() {
			foreach (var device in Session.Devices.Where(x => null != x.Channel).ToList()) {
				Disconnect(device.Channel.Number);
			}

			for (byte i = 0; i < 8; i++) {
				Disconnect(i);
			}

			SendCommand(Bglib.BLECommandGAPEndProcedure());
			SendCommand(Bglib.BLECommandGAPSetMode(0x00, 0x00));

			Session.Devices.Clear();
			State = DongleState.StandBy;
		}

		public void ScanForDevices(Input deviceType, string deviceId, byte addressType) {
			var factory = (Factories.ContainsKey(deviceType)) ? Factories[deviceType] : null;

			if (factory == null) {
				Output.Log(2, "Invalid device type", ErrorCodes.DebugLevel.Error);
				return;
			}

			var device = factory.GetDevice();
			// Allows only one device of each runtime type.
			if (Session.Devices.Any(x => x.GetType() == device.GetType())) {
				Output.Log(2, "Already searching for that type of device", ErrorCodes.DebugLevel.Error);
				return;
			}

			Session.Devices.Add(device);

			// Takes the smallest unused handle starting at 101. The range has one value per
			// device, including the new one whose handle is still 0, so a free value always
			// exists. For example, with 101 and 103 taken, the third device gets 102.
			device.SearchHandle = Convert.ToByte(Enumerable.Range(MinimumSearchHandle + 1, Session.Devices.Count)
				.First(x => Session.Devices.All(d => d.SearchHandle != x)));
			if (device is IRequiresWheelCircumference) {
				((IRequiresWheelCircumference) device).SetWheelCircumference(Session.WheelCircumferenceMM);
			}

			device.StartSearch();

			// A known address skips scanning and connects directly. When the dongle is busy,
			// scanning waits until ConnectionStatusEvent calls StartScanning.
			if (!String.IsNullOrEmpty(deviceId)) {
				device.Id = deviceId;
				device.AddressType = addressType;
				SendCommand(Bglib.BLECommandGAPConnectDirect(
						Helper.HexStringToByteArray(device.Id), device.AddressType, ConnectionParameters.IntervalMinimum,
						ConnectionParameters.IntervalMaximum, ConnectionParameters.DefaultTimeout, ConnectionParameters.Latency));
				State = DongleState.Connecting;
			}
			else if (State == DongleState.StandBy) {
				StartScanning();
			}
			else {
				Output.Log("App in state: " + State + ". Searching will resume after returning to standby",
					ErrorCodes.DebugLevel.Warn);
			}
		}

		/// <summary>
		/// Returns false without sending anything when no device is Searching.
		/// </summary>
		public bool StartScanning() {
			if (!Session.Devices.Any(x => x.State == DeviceState.Searching)) {
				return false;
			}

			SendCommand(Bglib.BLECommandGAPSetScanParameters(200, 200, 1));
			SendCommand(Bglib.BLECommandGAPDiscover(1));
			State = DongleState.Scanning;
			return true;
		}

		public ushort SendCommand(byte[] cmd) {
			if (cmd == null) {
				throw new ArgumentNullException("cmd");
			}

			// Returns whatever Bglib.SendCommand reports for the write.
			return Bglib.SendCommand(SerialPort, cmd);
		}
	}
}
