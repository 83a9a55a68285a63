/*
 * Checks the cycling power meter two ways. End to end, Rig starts the stub dongle and the program
 * and reads their power records in order. In process, raw measurement bytes go straight to
 * CyclingPower.OnAttributeReceived and Rig.Records captures what it writes. Speed, cadence and
 * torque come from the change between two measurements, so both kinds of check look past the first
 * record.
 */
using System.Globalization;
using System.Linq;
using BLEConsole.Devices;
using Bluegiga.BLE.Events.ATTClient;
using Xunit;

namespace BLEConsole.Tests
{
    public class CyclingPowerTests
    {
        /// <summary>
        /// Power records past the first, whose speed and cadence need a previous measurement.
        /// </summary>
        static void ExpectPowerOfTheStandIn(Rig rig, string channel)
        {
            // Skips one power record so that the record matched next has a previous measurement to
            // be compared with.
            rig.Expect($@"^power\|{channel}\|");
            var record = rig.Expect($@"^power\|{channel}\|(\d+)\|([\d.]+)\|(\d+)\|([\d.]+)\|-\d+\|$");
            Assert.InRange(int.Parse(record.Groups[1].Value), 160, 240);
            Assert.InRange(double.Parse(record.Groups[2].Value, CultureInfo.InvariantCulture), 29.7, 30.3);
            Assert.InRange(int.Parse(record.Groups[3].Value), 89, 91);
            // torque at 160-240 W and 90 rpm: power / (2 pi x 1.5 revolutions per second)
            Assert.InRange(double.Parse(record.Groups[4].Value, CultureInfo.InvariantCulture), 16.5, 26);
        }

        [Fact]
        public void ConnectStreamsThePowerMeter()
        {
            using var rig = Rig.Ready("--sensors pw");
            rig.Send("CONNECT_PW");
            rig.Expect(@"^searching\|pw\|101\|\|$");
            rig.Expect(@"^id\|pw\|00:22:D0:00:00:03\|-1\|PW Sensor\|$");
            // The channel number taken from the found record picks out this meter's power records
            // from then on.
            var channel = rig.Expect(@"^found\|pw\|00:22:D0:00:00:03\|(\d)\|PW Sensor\|").Groups[1].Value;
            ExpectPowerOfTheStandIn(rig, channel);
        }

        [Fact]
        public void StageOneConnectsThroughThePowerMeterFactory()
        {
            using var rig = Rig.Ready("--sensors pw");
            rig.Send("CONNECT_STAGE_ONE");
            rig.Send("CONNECT_PW");
            rig.Expect(@"^searching\|pw\|101\|\|$");
            // CONNECT_STAGE_ONE has already opened a power meter search, so the second request is
            // refused with code 2. The search that was already open is the one that finds the
            // meter.
            rig.Expect(@"^log\|error\|2\|Already searching for that type of device\|$");
            var channel = rig.Expect(@"^found\|pw\|00:22:D0:00:00:03\|(\d)\|").Groups[1].Value;
            ExpectPowerOfTheStandIn(rig, channel);
        }

        /// <summary>
        /// In the second case, four wheel revolutions in 0x0800 ticks of 1/2048 s (one second) on a
        /// 2096 mm wheel give 8.384 m/s, or 30.18 km/h. Three crank revolutions in 0x0800 ticks of
        /// 1/1024 s (two seconds) give 90 rpm. The third case carries crank data alone, so its
        /// speed stays 0.
        /// </summary>
        [Theory]
        [InlineData(new byte[] {0x00, 0x00, 0xFA, 0x00}, null, "power|-1|250|0|0|0|0|")]
        // torque from the crank (flag bit 3): (0x04D0 - 0xFFF0 wrapped) / 32 Nm over 3 crank revolutions, not 4 wheel ones
        [InlineData(new byte[] {0x3D, 0x00, 0x9C, 0xFF, 0x32, 0xF0, 0xFF, 10, 0, 0, 0, 0x00, 0x08, 5, 0, 0x00, 0x04},
            new byte[] {0x3D, 0x00, 0xFA, 0x00, 0x32, 0xD0, 0x04, 14, 0, 0, 0, 0x00, 0x10, 8, 0, 0x00, 0x0C}, "power|-1|250|30.18|90|13|0|")]
        [InlineData(new byte[] {0x20, 0x00, 0xFA, 0x00, 5, 0, 0x00, 0x04},
            new byte[] {0x20, 0x00, 0xFA, 0x00, 8, 0, 0x00, 0x0C}, "power|-1|250|0|90|0|0|")]
        public void OptionalFieldsAreReadByFlag(byte[] first, byte[] second, string record)
        {
            var meter = new CyclingPower();
            // The circumference in millimetres scales the speed, which gives the 30.18 km/h of the
            // second case.
            meter.SetWheelCircumference(2096);

            var records = Rig.Records(() =>
            {
                // The single-packet case passes null as the second value, which is filtered out;
                // Last then takes the record of the final packet sent.
                foreach (var value in new[] {first, second}.Where(x => x != null))
                    meter.OnAttributeReceived(new AttributeValueEventArgs {value = value});
            });

            Assert.Equal(record, records.Last());
        }
    }
}
