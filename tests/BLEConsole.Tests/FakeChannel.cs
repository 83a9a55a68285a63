/*
 * Stands in for a connection channel in the in-process checks. It records each attribute write and
 * raises FindInformationFound on demand, so a device learns its characteristic handles. It answers
 * every other command with 0.
 */
using System;
using System.Collections.Generic;
using BLEConsole.Devices;
using BLEConsole.Interfaces;
using Bluegiga.BLE.Events.ATTClient;
using Bluegiga.BLE.Events.Connection;
using Bluegiga.BLE.Responses.Connection;

namespace BLEConsole.Tests
{
    /// <summary>
    /// A channel that keeps what is written to it and reports the handles it is told of.
    /// </summary>
    class FakeChannel : IChannel
    {
        /// <summary>
        /// Holds the data of each write in order, so callers can check opcodes and how many times a
        /// packet went out.
        /// </summary>
        public readonly List<byte[]> Writes = new List<byte[]>();
        public byte Number => 0;
        /// <summary>
        /// These events accept subscribers but never keep them, so nothing a device attaches to
        /// them is ever called.
        /// </summary>
        public event EventHandler<AttributeValueEventArgs> AttributeValue { add { } remove { } }
        public event EventHandler<DisconnectedEventArgs> Disconnected { add { } remove { } }
        public event EventHandler<FindInformationFoundEventArgs> FindInformationFound;
        public event EventHandler<ProcedureCompletedEventArgs> ProcedureCompleted { add { } remove { } }
        public event EventHandler<GetRssiEventArgs> RssiReceived { add { } remove { } }
        public ushort InvokeFindInformationCommand(ushort start, ushort end) => 0;
        public ushort InvokeGAPConnectDirectCommand(Device device) => 0;
        public ushort InvokeGetRssiCommand() => 0;

        public ushort InvokeWriteAttributeCommand(ushort atthandle, byte[] data)
        {
            Writes.Add(data);
            return 0;
        }

        /// <summary>
        /// Announces a characteristic at a handle, as a find-information reply from the dongle
        /// would. Call it before feeding values to that handle.
        /// </summary>
        public void Found(ushort handle, byte[] uuid) =>
            FindInformationFound?.Invoke(this, new FindInformationFoundEventArgs {chrhandle = handle, uuid = uuid});
    }
}
