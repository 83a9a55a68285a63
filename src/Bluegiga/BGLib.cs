/*
 * Speaks BGAPI over a serial port: incoming bytes are fed to Parse one at a time, gathered into
 * whole packets in a shared buffer, then decoded by class and id into typed events. Outgoing
 * commands are byte arrays built by the static helpers and written by SendCommand under a lock.
 * PacketReceived and PacketSent mirror whole packets for tracing. Parse holds state between calls
 * and takes no lock, so bytes must come in arrival order from one reader.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using Bluegiga.BLE.Events.ATTClient;
using Bluegiga.BLE.Events.Connection;
using Bluegiga.BLE.Events.GAP;
using Bluegiga.BLE.Responses.Connection;
using Bluegiga.BLE.Responses.System;

namespace Bluegiga
{
    /// <summary>
    /// Speaks BGAPI with the BLED112: builds the command packets this program sends and turns the
    /// packets that come back into the events and responses below. A packet is a 4-byte header
    /// (message type, payload length, class, id) and its payload, all little-endian.
    /// </summary>
    public class BGLib
    {
        /// <summary>
        /// Bytes of the packet still being received; cleared once a whole packet is handed on.
        /// </summary>
        private readonly List<byte> packet = new List<byte>();
        /// <summary>
        /// Keeps two commands' bytes from interleaving on the port.
        /// </summary>
        private readonly object sendLock = new object();

        public event ScanResponseEventHandler BLEEventGAPScanResponse;
        public event StatusEventHandler BLEEventConnectionStatus;
        public event DisconnectedEventHandler BLEEventConnectionDisconnected;
        public event ProcedureCompletedEventHandler BLEEventATTClientProcedureCompleted;
        public event GroupFoundEventHandler BLEEventATTClientGroupFound;
        public event FindInformationFoundEventHandler BLEEventATTClientFindInformationFound;
        public event AttributeValueEventHandler BLEEventATTClientAttributeValue;
        public event GetInfoEventHandler BLEResponseSystemGetInfo;
        public event GetRssiEventHandler BLEResponseConnectionGetRssi;

        /// <summary>
        /// Raised with each whole packet as it arrives from the dongle or goes to it.
        /// </summary>
        public event EventHandler<byte[]> PacketReceived;
        public event EventHandler<byte[]> PacketSent;

        /// <summary>
        /// Takes the next byte from the dongle. A packet may come split over several reads, so
        /// bytes are kept until the header's length is reached; then the packet is handed on.
        /// </summary>
        public void Parse(byte b)
        {
            packet.Add(b);
            // Payload length is 11 bits: the low 3 bits of byte 0 are the high part, byte 1 the
            // low part; the event bit 0x80 is masked off. E.g. header 80 02 04 05 gives length 2,
            // so the packet completes at 6 bytes.
            if (packet.Count < 4 || packet.Count < 4 + ((packet[0] & 0x07) << 8 | packet[1]))
            {
                return;
            }

            // Copied before clearing, so handlers get an array the next byte cannot change.
            var p = packet.ToArray();
            packet.Clear();
            // Raised before Dispatch, so the trace line precedes any decoded event.
            PacketReceived?.Invoke(this, p);
            Dispatch(p);
        }

        /// <summary>
        /// Raises the event or response of the packet's class and id; a message that no handler
        /// wants is skipped.
        /// </summary>
        private void Dispatch(byte[] p)
        {
            // Payload starts after the 4-byte header; each reader advances i, and object
            // initializers run in written order, so field order below must match wire order.
            var i = 4;
            byte U8() => p[i++];
            ushort U16() { i += 2; return (ushort)(p[i - 2] | p[i - 1] << 8); }
            // Skip/Take returns fewer bytes rather than throwing when a length runs past the
            // packet's end.
            byte[] Take(int n) { i += n; return p.Skip(i - n).Take(n).ToArray(); }

            var isEvent = (p[0] & 0x80) != 0;
            // Key is the event flag in bit 16, class in bits 8–15, id in bits 0–7. E.g. event
            // class 4 id 5 gives 0x10405, the attribute value; response class 3 id 1 gives
            // 0x00301.
            switch ((isEvent ? 0x10000 : 0) | p[2] << 8 | p[3])
            {
                case 0x00008:
                    BLEResponseSystemGetInfo?.Invoke(this, new GetInfoEventArgs {
                        major = U16(), minor = U16(), patch = U16(), build = U16(), ll_version = U16(),
                        protocol_version = U8(), hw = U8() });
                    break;
                case 0x00301:
                    BLEResponseConnectionGetRssi?.Invoke(this, new GetRssiEventArgs { connection = U8(), rssi = (sbyte)U8() });
                    break;
                case 0x10600:
                    // Read into locals so the unused packet-type and bond bytes are consumed in
                    // wire order between the kept fields.
                    var rssi = (sbyte)U8();
                    U8(); // packet type
                    var sender = Take(6);
                    var addressType = U8();
                    U8(); // bond
                    BLEEventGAPScanResponse?.Invoke(this, new ScanResponseEventArgs {
                        rssi = rssi, sender = sender, address_type = addressType, data = Take(U8()) });
                    break;
                case 0x10300:
                    BLEEventConnectionStatus?.Invoke(this, new StatusEventArgs { connection = U8(), flags = U8(), address = Take(6) });
                    break;
                case 0x10304:
                    // Reason is a 16-bit code of the kind listed in ErrorCodes.Code.
                    BLEEventConnectionDisconnected?.Invoke(this, new DisconnectedEventArgs { connection = U8(), reason = U16() });
                    break;
                case 0x10401:
                    BLEEventATTClientProcedureCompleted?.Invoke(this, new ProcedureCompletedEventArgs {
                        connection = U8(), result = U16(), chrhandle = U16() });
                    break;
                case 0x10402:
                    BLEEventATTClientGroupFound?.Invoke(this, new GroupFoundEventArgs {
                        connection = U8(), start = U16(), end = U16(), uuid = Take(U8()) });
                    break;
                case 0x10404:
                    BLEEventATTClientFindInformationFound?.Invoke(this, new FindInformationFoundEventArgs {
                        connection = U8(), chrhandle = U16(), uuid = Take(U8()) });
                    break;
                case 0x10405:
                    BLEEventATTClientAttributeValue?.Invoke(this, new AttributeValueEventArgs {
                        connection = U8(), atthandle = U16(), type = U8(), value = Take(U8()) });
                    break;
            }
        }

        /// <summary>
        /// Writes a command packet to the dongle; the result is 0, as the dongle's own result comes
        /// back later in its response.
        /// </summary>
        public ushort SendCommand(SerialPort port, byte[] cmd)
        {
            lock (sendLock)
            {
                port.Write(cmd, 0, cmd.Length);
            }
            // Raised after the lock is released, so a slow trace handler does not hold up other
            // senders.
            PacketSent?.Invoke(this, cmd);
            // Constant 0; the dongle's real result arrives later as a response event.
            return 0;
        }

        private static byte[] Command(byte cls, byte id, params byte[][] fields)
        {
            var payload = fields.SelectMany(x => x).ToArray();
            // Header byte 0 carries message type 0 (command) and the high length bits, byte 1 the
            // low bits. E.g. writing {0x42} to handle 0x0020 on connection 1: payload 01 20 00 01
            // 42, header 00 05 04 05.
            return new[] {(byte)(payload.Length >> 8 & 0x07), (byte)payload.Length, cls, id}.Concat(payload).ToArray();
        }

        private static byte[] U16(ushort value)
        {
            // Little-endian: 0x1234 becomes 34 12.
            return new[] {(byte)value, (byte)(value >> 8)};
        }

        private static byte[] U8Array(byte[] data)
        {
            // One length byte, then the data; {0x42} becomes 01 42.
            return new[] {(byte)data.Length}.Concat(data).ToArray();
        }

        public byte[] BLECommandSystemGetInfo()
        {
            // No payload: the whole packet is 00 00 00 08.
            return Command(0, 8);
        }

        public byte[] BLECommandConnectionDisconnect(byte connection)
        {
            return Command(3, 0, new[] {connection});
        }

        public byte[] BLECommandConnectionGetRssi(byte connection)
        {
            return Command(3, 1, new[] {connection});
        }

        public byte[] BLECommandATTClientReadByGroupType(byte connection, ushort start, ushort end, byte[] uuid)
        {
            return Command(4, 1, new[] {connection}, U16(start), U16(end), U8Array(uuid));
        }

        public byte[] BLECommandATTClientFindInformation(byte connection, ushort start, ushort end)
        {
            return Command(4, 3, new[] {connection}, U16(start), U16(end));
        }

        public byte[] BLECommandATTClientAttributeWrite(byte connection, ushort atthandle, byte[] data)
        {
            return Command(4, 5, new[] {connection}, U16(atthandle), U8Array(data));
        }

        public byte[] BLECommandGAPSetMode(byte discover, byte connect)
        {
            return Command(6, 1, new[] {discover, connect});
        }

        public byte[] BLECommandGAPDiscover(byte mode)
        {
            return Command(6, 2, new[] {mode});
        }

        public byte[] BLECommandGAPConnectDirect(byte[] address, byte addrType, ushort connIntervalMin, ushort connIntervalMax,
            ushort timeout, ushort latency)
        {
            // Address goes in as given, with no length prefix; the dongle expects six bytes.
            return Command(6, 3, address, new[] {addrType}, U16(connIntervalMin), U16(connIntervalMax), U16(timeout), U16(latency));
        }

        public byte[] BLECommandGAPEndProcedure()
        {
            return Command(6, 4);
        }

        public byte[] BLECommandGAPSetScanParameters(ushort scanInterval, ushort scanWindow, byte active)
        {
            // Active is a one-byte flag after the two little-endian timings.
            return Command(6, 7, U16(scanInterval), U16(scanWindow), new[] {active});
        }
    }
}
