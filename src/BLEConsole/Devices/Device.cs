/*
 * Drives one connected BLE peripheral from service discovery to a listening state, using events
 * raised by its IChannel. Setting Channel subscribes the handlers, and each ProcedureCompleted
 * event moves the State machine one step: after FindingServices it scans the service's handle
 * range for attributes, and after FindingAttributes it searches the measurement handle for
 * descriptors. It then writes the notification enable to the measurement descriptor, optionally
 * writes the indication enable to the control point descriptor, and ends in Listening. Subclasses
 * supply the UUIDs and decode incoming values in OnAttributeReceived. A disconnect puts the device
 * back into Searching and at once issues a direct reconnect.
 */
using System;
using System.Globalization;
using System.Linq;
using BLEConsole.Constants;
using BLEConsole.Interfaces;
using Bluegiga.BLE.Events.ATTClient;
using Bluegiga.BLE.Events.Connection;
using Bluegiga.BLE.Responses.Connection;

namespace BLEConsole.Devices {
	public abstract class Device {
		/// <summary>
		/// Two zero bytes returned by the default ControlPointUuid.
		/// </summary>
		public static readonly byte[] NOT_USED = new byte[2];

		private IChannel channel;

		protected Device() {
			State = DeviceState.Initial;
			SerialNumber = "N/A";
			FirmwareVersion = "N/A";
		}

		public byte AddressType { get; set; }

		public ushort BatteryLevelAttHandle { get; private set; }

		public virtual byte[] BatteryServiceUuid {
			get { return ServiceUuids.Battery; }
		}

		/// <summary>
		/// Moves all five event subscriptions from the old channel to the new one. Assigning the
		/// same instance again does nothing, so the handlers are not added twice, and assigning
		/// null resets State to Initial.
		/// </summary>
		public IChannel Channel {
			get { return channel; }
			set {
				if (!ReferenceEquals(channel, value)) {
					if (channel != null) {
						channel.AttributeValue -= Channel_AttributeValue;
						channel.Disconnected -= Channel_Disconnected;
						channel.FindInformationFound -= Channel_FindInformationFound;
						channel.ProcedureCompleted -= Channel_ProcedureCompleted;
						channel.RssiReceived -= Channel_RssiReceived;
					}

					channel = value;

					if (channel == null) {
						State = DeviceState.Initial;
					}
					else {
						channel.AttributeValue += Channel_AttributeValue;
						channel.Disconnected += Channel_Disconnected;
						channel.FindInformationFound += Channel_FindInformationFound;
						channel.ProcedureCompleted += Channel_ProcedureCompleted;
						channel.RssiReceived += Channel_RssiReceived;
					}
				}
			}
		}

		public ushort ControlPointAttHandle { get; private set; }

		public ushort ControlPointAttHandleCcc { get; private set; }

		public virtual byte[] ControlPointUuid {
			get { return NOT_USED; }
		}

		public string FirmwareVersion { get; set; }

		public string Id { get; set; }

		public ushort MeasurementAttHandle { get; private set; }

		public ushort MeasurementAttHandleCcc { get; private set; }

		public abstract byte[] MeasurementCharacteristicUuid { get; }

		public abstract byte[] MeasurementServiceUuid { get; }

		public virtual string Name { get; set; }

		public virtual string NameMask { get; set; }

		public sbyte Rssi { get; set; }

		public string SerialNumber { get; set; }

		public ushort SearchStartAttHandle { get; internal set; }

		public ushort SearchEndAttHandle { get; internal set; }

		public abstract byte[] ServiceUuid { get; }

		public byte SearchHandle { get; set; }

		public abstract string TypeAbbreviation { get; }

		public DeviceState State { get; set; }

		/// <summary>
		/// Every received value also requests a new RSSI reading, which Channel_RssiReceived stores
		/// in Rssi.
		/// </summary>
		private void Channel_AttributeValue(object sender, AttributeValueEventArgs e) {
			OnAttributeReceived(e);
			Channel.InvokeGetRssiCommand();
		}

		private void Channel_Disconnected(object sender, DisconnectedEventArgs e) {
			OnDisconnected(e.reason);
		}

		/// <summary>
		/// A descriptor is taken as a characteristic's CCC only when its handle directly follows
		/// that characteristic's recorded handle. For example, a measurement at 0x0010 claims a CCC
		/// found at 0x0011. The characteristic must therefore be reported before its descriptor,
		/// and the measurement check wins when both would match.
		/// </summary>
		private void Channel_FindInformationFound(object sender, FindInformationFoundEventArgs e) {
			if (e.uuid.SequenceEqual(MeasurementCharacteristicUuid)) {
				MeasurementAttHandle = e.chrhandle;
			}
			else if (e.uuid.SequenceEqual(DiscriptorUuids.ClientCharacteristicConfiguration)) {
				if (MeasurementAttHandle > 0 && MeasurementAttHandle == e.chrhandle - 1) {
					MeasurementAttHandleCcc = e.chrhandle;
				}
				else if (ControlPointAttHandle > 0 && ControlPointAttHandle == e.chrhandle - 1) {
					ControlPointAttHandleCcc = e.chrhandle;
				}
			}
			else if (e.uuid.SequenceEqual(ControlPointUuid)) {
				ControlPointAttHandle = e.chrhandle;
			}
		}

		/// <summary>
		/// Completion in any other state, such as Listening or Searching, is ignored. Each step's
		/// handler sets the next State, so this switch advances the sequence.
		/// </summary>
		private void Channel_ProcedureCompleted(object sender, ProcedureCompletedEventArgs e) {
			switch (State) {
				case DeviceState.FindingServices:
					OnCompletedFindingServices(e.result);
					break;

				case DeviceState.FindingAttributes:
					OnCompletedFindingAttributes(e.result);
					break;

				case DeviceState.FindingDescriptors:
					OnCompletedFindingDescriptors(e.result);
					break;

				case DeviceState.EnablingNotifications:
					OnCompletedEnablingNotifications(e.result);
					break;

				case DeviceState.EnablingIndications:
					OnCompletedEnablingIndications(e.result);
					break;
			}
		}

		private void Channel_RssiReceived(object sender, GetRssiEventArgs e) {
			Rssi = e.rssi;
		}

		/// <summary>
		/// Continues only once the dongle has stored a group end handle, then searches that whole
		/// range. State changes after the command, before the next completion event arrives.
		/// </summary>
		protected virtual void OnCompletedFindingServices(ushort result) {
			if (SearchEndAttHandle > 0) {
				Output.Log("Found services. Now finding attriubtes", ErrorCodes.DebugLevel.Info);
				Channel.InvokeFindInformationCommand(SearchStartAttHandle, SearchEndAttHandle);
				State = DeviceState.FindingAttributes;
			}
		}

		/// <summary>
		/// Stops in FindingAttributes unless a measurement CCC was found; otherwise it searches
		/// only the measurement handle again.
		/// </summary>
		protected virtual void OnCompletedFindingAttributes(ushort result) {
			if (MeasurementAttHandleCcc > 0) {
				Output.Log("Found attributes. Now finding descriptors", ErrorCodes.DebugLevel.Info);
				Channel.InvokeFindInformationCommand(MeasurementAttHandle, MeasurementAttHandle);
				State = DeviceState.FindingDescriptors;
			}
		}

		protected virtual void OnCompletedFindingDescriptors(ushort result) {
			Output.Log("Found descriptors. Now enabling notifications", ErrorCodes.DebugLevel.Info);
			// Writes 0x01 0x00, the little-endian CCC value that turns on notifications.
			Channel.InvokeWriteAttributeCommand(MeasurementAttHandleCcc, BluegigaData.EnableNotificationBytes);
			State = DeviceState.EnablingNotifications;
		}

		/// <summary>
		/// Devices without a control point CCC are connected at this point; those with one first
		/// have indications enabled with 0x02 0x00.
		/// </summary>
		protected virtual void OnCompletedEnablingNotifications(ushort result) {
			if (ControlPointAttHandleCcc > 0) {
				Output.Log("Enabled notifications. Now enabling indications", ErrorCodes.DebugLevel.Info);
				Channel.InvokeWriteAttributeCommand(ControlPointAttHandleCcc,
					BluegigaData.EnableIndicationBytes);
				State = DeviceState.EnablingIndications;
			}
			else {
				Output.Log("Enabled notifications. Now Connected!", ErrorCodes.DebugLevel.Info);
				OnConnected();
			}
		}

		protected virtual void OnCompletedEnablingIndications(ushort result) {
			Output.Log("Enabled indications. Now Connected!", ErrorCodes.DebugLevel.Info);
			OnConnected();
		}

		protected virtual void OnConnected() {
			// Listening takes the device out of every branch of the ProcedureCompleted switch.
			State = DeviceState.Listening;
			Output.WriteDeviceFound(TypeAbbreviation, Id, Channel, Name, string.Empty, AddressType, FirmwareVersion,
				SerialNumber);
		}

		public abstract void OnAttributeReceived(IAttributeValueEventArgs e);

		/// <summary>
		/// Enum.Parse accepts the numeric text of the reason, so a code with no name in
		/// ErrorCodes.Code is logged as its number. The device then returns to Searching and asks
		/// the channel to reconnect directly.
		/// </summary>
		protected virtual void OnDisconnected(ushort reason) {
			Output.WriteDeviceDisconnected(TypeAbbreviation, Channel, 0);
			Output.Log((int) reason,
				"Disconnected: " + Name +
				"-" + Enum.Parse(typeof (ErrorCodes.Code), reason.ToString(CultureInfo.InvariantCulture)),
				ErrorCodes.DebugLevel.Info);

			StartSearch();
			Channel.InvokeGAPConnectDirectCommand(this);
		}

		public virtual void Disconnect() {
			Output.WriteDeviceDisconnected(TypeAbbreviation, Channel, SearchHandle);
			// Clearing Channel removes the event handlers and resets State to Initial.
			Channel = null;
		}

		/// <summary>
		/// The found attribute handles are kept, and only State changes.
		/// </summary>
		public virtual void StartSearch() {
			Output.WriteSearchStarted(TypeAbbreviation, Channel, SearchHandle, null);
			State = DeviceState.Searching;
		}
	}
}
