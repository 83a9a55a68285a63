/*
 * Tests the speed and cadence sensor end to end through the stub dongle, including the wheel
 * circumference command and a reconnect. In process, it feeds measurements built from counts and
 * times. Speed and cadence come from the change between two measurements, each counter wrapping at
 * its own width. The wheel circumference in millimetres scales the speed.
 */
using System.Globalization;
using System.Linq;
using BLEConsole.Devices;
using Bluegiga.BLE.Events.ATTClient;
using Xunit;

namespace BLEConsole.Tests
{
    public class SpeedCadenceTests
    {
        /// <summary>
        /// The speed of the next record once the sensor has run for a while; its cadence is 90.
        /// </summary>
        static double NextSpeed(Rig rig)
        {
            // Skips one record so the next one has a prior measurement taken at the steady rate.
            rig.Expect(@"^spcd\|");
            var record = rig.Expect(@"^spcd\|\d\|([\d.]+)\|(\d+)\|-\d+\|0\.0\|0\.0\|$");
            Assert.InRange(int.Parse(record.Groups[2].Value), 89, 91);
            return double.Parse(record.Groups[1].Value, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void ConnectStreamsSpeedAndCadenceForTheDefaultWheel()
        {
            using var rig = Rig.Ready("--sensors sc");
            rig.Send("CONNECT_SC");
            rig.Expect(@"^searching\|spcd\|101\|\|$");
            rig.Expect(@"^id\|spcd\|00:22:D0:00:00:02\|-1\|SC Sensor\|$");
            rig.Expect(@"^found\|spcd\|00:22:D0:00:00:02\|\d\|SC Sensor\|");
            Assert.InRange(NextSpeed(rig), 29.7, 30.3);
        }

        [Fact]
        public void WheelCircumferenceAppliesToLaterAndConnectedSensors()
        {
            using var rig = Rig.Ready("--sensors sc");
            rig.Send("SET_WHEEL_CIRC 2000");
            rig.Send("CONNECT_SC");
            // Speed scales with the circumference: about 30 km/h at 2096 mm becomes about 30 ×
            // 2000 / 2096 = 28.6 km/h at 2000 mm.
            Assert.InRange(NextSpeed(rig), 28.3, 28.9);
            rig.Send("SET_WHEEL_CIRC 2096");
            // The acknowledgement shows the new value was taken before the next speed is read. The
            // sensor, already connected, then reports about 30 again.
            rig.Expect(@"^ack\|2\|SET_WHEEL_CIRC 2096\|$");
            Assert.InRange(NextSpeed(rig), 29.7, 30.3);
        }

        [Fact]
        public void WheelCircumferenceWithoutAValueChangesNothing()
        {
            using var rig = Rig.Ready("--sensors sc");
            rig.Send("CONNECT_SC");
            rig.Expect(@"^found\|spcd\|");
            rig.Send("SET_WHEEL_CIRC");
            // Without a value, the command is still acknowledged with count 1. The speed stays in
            // the same range as for 2096 mm.
            rig.Expect(@"^ack\|1\|SET_WHEEL_CIRC\|$");
            Assert.InRange(NextSpeed(rig), 29.7, 30.3);
        }

        [Fact]
        public void ReconnectStartsTheRevolutionCountsAnew()
        {
            using var rig = Rig.Ready("--sensors sc");
            rig.Send("CONNECT_SC");
            NextSpeed(rig);
            rig.Trigger("drop");
            rig.Expect(@"^found\|spcd\|");
            for (var i = 0; i < 3; i++)
            {
                var record = rig.Expect(@"^spcd\|\d\|([\d.]+)\|(\d+)\|");
                var speed = double.Parse(record.Groups[1].Value, CultureInfo.InvariantCulture);
                var cadence = int.Parse(record.Groups[2].Value);
                // After the reconnect a record may show 0 while the counts start again. It never
                // shows a speed or cadence derived from the counts before the drop.
                Assert.True((speed == 0 || speed is >= 29.7 and <= 30.3) && (cadence == 0 || cadence is >= 89 and <= 91), record.Value);
            }
        }

        /// <summary>
        /// Flags 0x03 mark both wheel and crank data as present. A 32-bit wheel count and three
        /// 16-bit fields follow, each little-endian.
        /// </summary>
        static byte[] Measurement(uint wheelRevolutions, ushort wheelTime, ushort crankRevolutions, ushort crankTime) =>
            new byte[] {0x03}.Concat(System.BitConverter.GetBytes(wheelRevolutions)).Concat(System.BitConverter.GetBytes(wheelTime))
                .Concat(System.BitConverter.GetBytes(crankRevolutions)).Concat(System.BitConverter.GetBytes(crankTime)).ToArray();

        /// <summary>
        /// First case: wheel 0xFFFFFFFE to 2 is 4 revolutions, and time 0xFF00 to 0x0300 is 1024
        /// ticks of 1/1024 s, one second. So 4 × 2.096 m/s gives 30.18 km/h, and crank 0xFFFF to 1
        /// is 2 revolutions in one second, 120 rpm. Second case: the wheel count is unchanged, so
        /// speed is 0 while cadence is 120. Third case: the crank count is unchanged, so cadence is
        /// 0 while coasting at 30.18.
        /// </summary>
        [Theory]
        [InlineData(0xFFFFFFFE, 0xFF00, 0xFFFF, 0xFF00, 2u, 0x0300, 1, 0x0300, "spcd|-1|30.18|120|0|0.0|0.0|")]
        [InlineData(10u, 1000, 10, 1000, 10u, 1000, 12, 2024, "spcd|-1|0|120|0|0.0|0.0|")]
        [InlineData(10u, 1000, 10, 1000, 14u, 2024, 10, 1000, "spcd|-1|30.18|0|0|0.0|0.0|")]
        public void MeasurementsWrapAroundAndShowStoppingAndCoasting(uint wheel1, ushort wheelTime1, ushort crank1, ushort crankTime1,
            uint wheel2, ushort wheelTime2, ushort crank2, ushort crankTime2, string record)
        {
            var sensor = new SpeedCadence();
            sensor.SetWheelCircumference(2096);

            var records = Rig.Records(() =>
            {
                sensor.OnAttributeReceived(new AttributeValueEventArgs {value = Measurement(wheel1, wheelTime1, crank1, crankTime1)});
                sensor.OnAttributeReceived(new AttributeValueEventArgs {value = Measurement(wheel2, wheelTime2, crank2, crankTime2)});
            });

            Assert.Equal(record, records.Last());
        }
    }
}
