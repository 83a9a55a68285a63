/*
 * Describes one numbered connection that raises attribute, disconnect, discovery, procedure and
 * signal strength events, and takes commands to discover handles, connect, read signal strength
 * and write attributes.
 */
using System;
using Bluegiga.BLE.Events.ATTClient;
using Bluegiga.BLE.Events.Connection;
using Bluegiga.BLE.Responses.Connection;
using BLEConsole.Devices;

namespace BLEConsole.Interfaces
{
	public interface IChannel
	{
		/// <summary>
		/// Output prints this as the channel field, and Session.GetDevice matches devices by it.
		/// </summary>
		byte Number { get; }

		event EventHandler<AttributeValueEventArgs> AttributeValue;

		event EventHandler<DisconnectedEventArgs> Disconnected;

		event EventHandler<FindInformationFoundEventArgs> FindInformationFound;

		event EventHandler<ProcedureCompletedEventArgs> ProcedureCompleted;

		event EventHandler<GetRssiEventArgs> RssiReceived;
		ushort InvokeFindInformationCommand(ushort start, ushort end);
		ushort InvokeGAPConnectDirectCommand(Device device);
		ushort InvokeGetRssiCommand();

		ushort InvokeWriteAttributeCommand(ushort atthandle, byte[] data);
	}
}
