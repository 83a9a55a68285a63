/*
 * Tests the inRide sensor, which reports as a power meter. End to end, it checks power streaming
 * and flywheel configuration through the stub dongle; in process, it checks how the control
 * point's answer is decoded. Connected returns a rig that the caller must dispose, which each
 * check does with a using declaration.
 */
using System.Linq;
using BLEConsole.Devices;
using Bluegiga.BLE.Events.ATTClient;
using Xunit;

namespace BLEConsole.Tests
{
    public class InRideTests
    {
        static (Rig, string) Connected()
        {
            var rig = Rig.Ready("--sensors inride");
            rig.Send("CONNECT_INRIDE");
            rig.Expect(@"^searching\|pw\|101\|\|$");
            rig.Expect(@"^id\|pw\|00:22:D0:00:00:05\|-1\|inRide\|$");
            // The channel number from this record addresses later commands and appears at the end
            // of their answers.
            var channel = rig.Expect(@"^found\|pw\|00:22:D0:00:00:05\|(\d)\|inRide\|\|0\|N/A\|N/A\|$").Groups[1].Value;
            return (rig, channel);
        }

        [Fact]
        public void ConnectStreamsTheSensorsPower()
        {
            var (rig, channel) = Connected();
            using var _ = rig;
            var watts = int.Parse(rig.Expect($@"^power\|{channel}\|(\d+)\|0\|0\|0\|-\d+\|$").Groups[1].Value);
            Assert.InRange(watts, 150, 210);
        }

        [Fact]
        public void FlywheelConfigurationIsAnsweredAndSpindownReported()
        {
            var (rig, channel) = Connected();
            using var _ = rig;
            rig.Send($"SET_KINETIC_PRO_FLYWHEEL {channel} true false");
            // The answer repeats the two flags as 1 or 0, then gives 1 for success, then the
            // channel.
            rig.Expect($@"^inride_set\|1\|0\|1\|{channel}\|$");
            rig.Send($"SET_KINETIC_PRO_FLYWHEEL {channel} false true");
            rig.Expect($@"^inride_set\|0\|1\|1\|{channel}\|$");
            // Enabling the second flag is followed by a spindown record for the same channel.
            rig.Expect($@"^spindown\|\d+\|{channel}\|$");
        }

        [Fact]
        public void AWrongArgumentCountIsLoggedAndTheLoopGoesOn()
        {
            using var rig = Rig.Ready("--sensors inride");
            // The command needs a channel and two flags. With only two arguments the error is
            // logged, and the next line is still acknowledged.
            rig.Send("SET_KINETIC_PRO_FLYWHEEL 0 true");
            rig.Expect(@"^log\|error\|0\|Incorrect number of args: SET_KINETIC_PRO_FLYWHEEL\|$");
            rig.Send("SEND_BEAT");
            rig.Expect(@"^ack\|1\|SEND_BEAT\|$");
        }

        [Theory]
        [InlineData(0x00, "inride_set|0|0|1|3|")]
        [InlineData(0x01, "inride_set|0|0|0|3|")]
        public void TheAnswerTellsSuccessOrFailure(byte status, string record)
        {
            var inRide = new InRide();
            var channel = new FakeChannel();
            inRide.Channel = channel;
            // The measurement and control point characteristics are announced at handles 3 and 6,
            // so the answer sent to handle 6 below is read as a control point answer.
            channel.Found(3, inRide.MeasurementCharacteristicUuid);
            channel.Found(6, inRide.ControlPointUuid);

            var records = Rig.Records(() => inRide.OnAttributeReceived(
                new AttributeValueEventArgs {connection = 3, atthandle = 6, value = new byte[] {0x01, status}}));

            Assert.Equal(record, records.Single());
        }
    }
}
