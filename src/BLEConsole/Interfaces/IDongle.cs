/*
 * Describes the adapter as its BGLib, serial port and settable DongleState, with methods to scan
 * for a device type, disconnect a connection number and send raw command bytes, returning a
 * ushort.
 */
using Bluegiga;
using BLEConsole.Constants;


namespace BLEConsole.Interfaces
{
	using System.IO.Ports;
	using Bluegiga.BLE.Events.ATTClient;
	using Bluegiga.BLE.Events.Connection;
	using Bluegiga.BLE.Events.GAP;
	using Bluegiga.BLE.Responses.ATTClient;
	using Bluegiga.BLE.Responses.Connection;
	using Bluegiga.BLE.Responses.GAP;

	public interface IDongle
	{
		BGLib Bglib { get; }
		SerialPort SerialPort { get; }
		DongleState State { get; set; }
		void Disconnect(byte connection);
		void ScanForDevices(Input deviceType, string deviceId, byte addressType);

		ushort SendCommand(byte[] command);
	}
}
