/*
 * Presents one connection handle of the dongle as its own object. The constructor subscribes to
 * the dongle's shared BGLib events and re-raises only those whose connection byte equals Number,
 * so every channel sees every packet but only the matching one fires. The Invoke methods build
 * BGLib command packets addressed to Number and send them through the dongle, returning what
 * SendCommand returns.
 */
using System;
using BLEConsole.Constants;
using BLEConsole.Devices;
using BLEConsole.Interfaces;
using Bluegiga.BLE.Events.ATTClient;
using Bluegiga.BLE.Events.Connection;
using Bluegiga.BLE.Responses.Connection;

namespace BLEConsole
{
	/// <summary>
	/// One connection of the dongle: raises the dongle's events of this connection only, and sends
	/// the commands of this connection.
	/// </summary>
	public class Channel : IChannel
	{
		private readonly IDongle dongle;

		public Channel(IDongle dongle, byte number)
		{
			this.dongle = dongle;
			Number = number;

			var bglib = dongle.Bglib;
			// The subscriptions are made once, here, and never removed, so each Channel keeps
			// receiving for as long as the BGLib object raises these events.
			bglib.BLEEventATTClientAttributeValue += (sender, e) => { if (e.connection == Number) AttributeValue?.Invoke(this, e); };
			bglib.BLEEventConnectionDisconnected += (sender, e) => { if (e.connection == Number) Disconnected?.Invoke(this, e); };
			bglib.BLEEventATTClientFindInformationFound += (sender, e) => { if (e.connection == Number) FindInformationFound?.Invoke(this, e); };
			bglib.BLEEventATTClientProcedureCompleted += (sender, e) => { if (e.connection == Number) ProcedureCompleted?.Invoke(this, e); };
			bglib.BLEResponseConnectionGetRssi += (sender, e) => { if (e.connection == Number) RssiReceived?.Invoke(this, e); };
		}

		public byte Number { get; private set; }

		public event EventHandler<AttributeValueEventArgs> AttributeValue;

		public event EventHandler<DisconnectedEventArgs> Disconnected;

		public event EventHandler<FindInformationFoundEventArgs> FindInformationFound;

		public event EventHandler<ProcedureCompletedEventArgs> ProcedureCompleted;

		public event EventHandler<GetRssiEventArgs> RssiReceived;

		public ushort InvokeFindInformationCommand(ushort start, ushort end)
		{
			return dongle.SendCommand(dongle.Bglib.BLECommandATTClientFindInformation(Number, start, end));
		}

		public ushort InvokeGAPConnectDirectCommand(Device device)
		{
			// Connect-direct carries no connection number; device.Id, a space-separated hex
			// string, becomes the raw address bytes, and the dongle assigns the handle itself.
			return dongle.SendCommand(dongle.Bglib.BLECommandGAPConnectDirect(Helper.HexStringToByteArray(device.Id),
				device.AddressType, ConnectionParameters.IntervalMinimum, ConnectionParameters.IntervalMaximum,
				ConnectionParameters.DefaultTimeout, ConnectionParameters.Latency));
		}

		public ushort InvokeGetRssiCommand()
		{
			return dongle.SendCommand(dongle.Bglib.BLECommandConnectionGetRssi(Number));
		}

		public ushort InvokeWriteAttributeCommand(ushort atthandle, byte[] data)
		{
			// Data is sent length-prefixed by BGLib, so one write carries at most a byte-sized
			// length.
			return dongle.SendCommand(dongle.Bglib.BLECommandATTClientAttributeWrite(Number, atthandle, data));
		}
	}
}
