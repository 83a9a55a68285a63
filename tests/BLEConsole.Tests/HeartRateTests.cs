/*
 * Drives the heart rate path through the stub dongle: search, connect, records, refused duplicate
 * searches, disconnects, and a dropped link that is searched for again. A search shows up under
 * handle 101 until a device is found on a channel. One theory feeds raw measurement bytes straight
 * to HeartRate and checks its single record.
 */
using System.Linq;
using BLEConsole.Devices;
using Bluegiga.BLE.Events.ATTClient;
using Xunit;

namespace BLEConsole.Tests
{
    public class HeartRateTests
    {
        const string Address = "00:22:D0:00:00:01";

        [Fact]
        public void ConnectFindsConnectsAndStreamsTheChangingRate()
        {
            using var rig = Rig.Ready("--sensors hr");
            rig.Send("CONNECT_HR");
            rig.Expect(@"^searching\|hr\|101\|\|$");
            rig.Expect($@"^id\|hr\|{Address}\|-1\|HR Sensor\|$");
            var channel = rig.Expect($@"^found\|hr\|{Address}\|(\d)\|HR Sensor\|\|0\|N/A\|N/A\|$").Groups[1].Value;
            var first = rig.Expect($@"^heart\|{channel}\|(\d+)\|-\d+\|1\|1\|$").Groups[1].Value;
            // The stub's rate changes over time. Reading on until a value differs from the first
            // shows the records are live rather than repeated.
            while (rig.Expect($@"^heart\|{channel}\|(\d+)\|").Groups[1].Value == first) { }
        }

        [Fact]
        public void ConnectToAnAddressConnectsStraightAway()
        {
            using var rig = Rig.Ready("--sensors hr");
            // With an address and a second argument, no searching record is awaited; found is
            // expected directly.
            rig.Send($"CONNECT_HR {Address} 0");
            rig.Expect($@"^found\|hr\|{Address}\|\d\|");
            rig.Expect(@"^heart\|");
        }

        [Fact]
        public void ASecondConnectOfTheSameTypeIsRefused()
        {
            using var rig = Rig.Ready("--sensors hr");
            rig.Send("CONNECT_HR");
            // The second request arrives while the first search is still open and is refused. Even
            // after the device is found, a third request is still refused.
            rig.Send("CONNECT_HR");
            rig.Expect(@"^log\|error\|2\|Already searching for that type of device\|$");
            rig.Expect(@"^found\|hr\|");
            rig.Send("CONNECT_HR");
            rig.Expect(@"^log\|error\|2\|Already searching for that type of device\|$");
        }

        [Fact]
        public void DisconnectStopsTheRecordsAndWithoutAChannelLogsAnError()
        {
            using var rig = Rig.Ready("--sensors hr");
            rig.Send("CONNECT_HR");
            var channel = rig.Expect(@"^heart\|(\d)\|").Groups[1].Value;
            rig.Send("DISCONNECT " + channel);
            rig.Expect($@"^disconnected\|hr\|{channel}\|$");
            // Three seconds with no further heart record after the disconnected record show that
            // the stream stopped.
            Assert.Empty(rig.After(@"^heart\|", 3000));
            rig.Send("DISCONNECT");
            // DISCONNECT with no channel raises an exception, which is logged. The SEND_BEAT
            // acknowledgement afterwards shows the input loop carried on.
            rig.Expect(@"^log\|error\|0\|BLEConsole failed with exception: ");
            rig.Send("SEND_BEAT");
            rig.Expect(@"^ack\|1\|SEND_BEAT\|$");
        }

        [Fact]
        public void ASearchTakesAHandleThatNoOtherSearchHolds()
        {
            using var rig = Rig.Ready("--sensors hr");
            // The stub offers only a heart rate sensor, so the sc search keeps 101 and the power
            // meter search holds another handle. Freeing 101 lets the heart rate search take 101
            // again, rather than the handle the power meter search still holds.
            rig.Send("CONNECT_SC");
            rig.Send("CONNECT_PW");
            rig.Send("DISCONNECT 101");
            rig.Expect(@"^disconnected\|spcd\|101\|$");
            rig.Send("CONNECT_HR");
            rig.Expect(@"^searching\|hr\|101\|\|$");
        }

        [Fact]
        public void ADroppedLinkIsReportedAndReconnected()
        {
            using var rig = Rig.Ready("--sensors hr");
            rig.Send("CONNECT_HR");
            var channel = rig.Expect(@"^heart\|(\d)\|").Groups[1].Value;
            // "drop" goes to the stub dongle's input and breaks the link. The program reports it
            // with reason 520 and then searches again under the same channel number.
            rig.Trigger("drop");
            rig.Expect($@"^disconnected\|hr\|{channel}\|$");
            rig.Expect(@"^log\|info\|520\|Disconnected: HR Sensor-ConnectionTimeout\|$");
            rig.Expect($@"^searching\|hr\|{channel}\|\|$");
            rig.Expect($@"^found\|hr\|{Address}\|\d\|");
            rig.Expect(@"^heart\|\d\|\d+\|");
        }

        /// <summary>
        /// Flags follow the Bluetooth heart rate measurement layout. Bit 0 selects a 16-bit rate,
        /// so 0x2C 0x00 reads as 44. Bit 2 sets the second-to-last field and bit 1 the last, so
        /// 0x06 gives 1|1 and 0x04 gives 1|0. In the last case 0x012C is 300, which is logged as
        /// invalid instead of written as a heart record.
        /// </summary>
        [Theory]
        [InlineData(new byte[] {0x06, 72}, "heart|-1|72|0|1|1|")]
        [InlineData(new byte[] {0x04, 72}, "heart|-1|72|0|1|0|")]
        [InlineData(new byte[] {0x01, 0x2C, 0x00}, "heart|-1|44|0|0|0|")]
        [InlineData(new byte[] {0x1F, 0x2C, 0x01, 0x10, 0x00}, "log|info|0|Invalid hr value: 300|")]
        public void MeasurementDecodesRateWidthAndContactBits(byte[] value, string record)
        {
            var records = Rig.Records(() => new HeartRate().OnAttributeReceived(new AttributeValueEventArgs {value = value}));

            Assert.Equal(record, records.Single());
        }
    }
}
