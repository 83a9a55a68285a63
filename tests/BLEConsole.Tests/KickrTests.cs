/*
 * Tests the KICKR trainer. End to end, it covers the load, level, brake resistance and spindown
 * commands and their answers. In process, it checks the exact bytes CyclingPowerKickrControlPoint
 * writes through a FakeChannel, how it resends an unanswered command, and how it matches answers
 * to the pending opcode. Connected waits for the first 150 W power record so the trainer is
 * streaming before any command goes out, and leaves disposing of the rig to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLEConsole.Devices;
using Bluegiga.BLE.Events.ATTClient;
using Xunit;

namespace BLEConsole.Tests
{
    public class KickrTests
    {
        static (Rig, string) Connected(string options = "")
        {
            var rig = Rig.Ready("--sensors kickr " + options);
            rig.Send("CONNECT_KICKR");
            var channel = rig.Expect(@"^found\|pw\|00:22:D0:00:00:04\|(\d)\|KICKR Trainer\|").Groups[1].Value;
            rig.Expect($@"^power\|{channel}\|150\|");
            return (rig, channel);
        }

        [Fact]
        public void ConnectStreamsTheTrainersPower()
        {
            using var rig = Rig.Ready("--sensors kickr");
            rig.Send("CONNECT_KICKR");
            rig.Expect(@"^searching\|pw\|101\|\|$");
            rig.Expect(@"^id\|pw\|00:22:D0:00:00:04\|-1\|KICKR Trainer\|$");
            var channel = rig.Expect(@"^found\|pw\|00:22:D0:00:00:04\|(\d)\|KICKR Trainer\|\|0\|N/A\|N/A\|$").Groups[1].Value;
            rig.Expect($@"^power\|{channel}\|150\|0\|0\|0\|-\d+\|$");
        }

        [Fact]
        public void SetLoadPutsTheTrainerInErgModeAtThatPower()
        {
            var (rig, channel) = Connected();
            using var _ = rig;
            rig.Send($"SET_LOAD {channel} 250");
            // SET_LOAD is answered with mode 2, and the power records that follow show the new 250
            // W.
            rig.Expect($@"^trainer_mode\|2\|{channel}\|$");
            rig.Expect($@"^power\|{channel}\|250\|");
        }

        [Fact]
        public void SetLevelPutsTheTrainerInStandardMode()
        {
            var (rig, channel) = Connected();
            using var _ = rig;
            rig.Send($"SET_LEVEL {channel} 3");
            rig.Expect($@"^trainer_mode\|1\|{channel}\|$");
        }

        [Fact]
        public void SetBrakeResistancePutsTheTrainerInResistanceModeWhateverTheCulture()
        {
            // Under a German locale the decimal separator is a comma. The bytes written for 0.25
            // still equal those of the in-process resistance case, so the value is read the same
            // in either culture. Log level 0 from the start makes the tx trace visible.
            using var rig = new Rig().InCulture("de_DE.UTF-8").StartDongle("--sensors kickr").StartProgram("SET_LOG_LEVEL", "0");
            rig.Send("CONNECT_KICKR");
            var channel = rig.Expect(@"^found\|pw\|[^|]+\|(\d)\|").Groups[1].Value;
            rig.Send($"SET_BRAKE_RESISTANCE {channel} 0.25");
            // The last three bytes are the same ones EachCommandWritesItsBytes expects for the
            // resistance command.
            rig.Expect(@"^log\|trace\|0\|tx: 00 07 04 05 \w\w \w\w \w\w 03 40 FF 2F\|$");
            rig.Expect($@"^trainer_mode\|4\|{channel}\|$");
        }

        [Fact]
        public void InitSpindownIsAnsweredAndThenGivesTheResult()
        {
            var (rig, channel) = Connected();
            using var _ = rig;
            rig.Send($"INIT_SPINDOWN {channel}");
            // The command is acknowledged first, and the spindown result record arrives later.
            rig.Expect($@"^init_spindown_set\|{channel}\|$");
            rig.Expect($@"^trainer_spindown\|\d+\|[\d.]+\|\d+\|{channel}\|$");
        }

        [Fact]
        public void AWrongArgumentCountIsLoggedAndTheLoopGoesOn()
        {
            using var rig = Rig.Ready("--sensors kickr");
            rig.Send("SET_LOAD 0");
            rig.Expect(@"^log\|error\|0\|Incorrect number of args: SET_LOAD\|$");
            rig.Send("CONNECT_KICKR");
            rig.Expect(@"^searching\|pw\|101\|\|$");
        }

        [Fact]
        public void AnUnansweredCommandIsResentThreeTimesThenGivenUp()
        {
            // With --silent-trainer the stub leaves commands unanswered, so the control point's
            // retries run out.
            var (rig, channel) = Connected("--silent-trainer");
            using var _ = rig;
            rig.Send("SET_LOG_LEVEL 0");
            rig.Send($"SET_LOAD {channel} 250");
            // After the give-up error no trainer_mode record follows. The program still exits with
            // 0 at end of input. The SET_LOAD packet went out four times: once, plus three
            // resends.
            rig.Expect(@"^log\|error\|389\|Command To Kickr Failed");
            Assert.Empty(rig.After(@"^trainer_mode\|", 0));
            Assert.Equal(0, rig.Exit());
            Assert.Equal(4, rig.Sent(@"^log\|trace\|0\|tx: 00 07 04 05 \w\w \w\w \w\w 03 42 FA 00\|$"));
        }

        [Theory]
        [InlineData("load", new byte[] {0x42, 0xFA, 0x00})]
        [InlineData("level", new byte[] {0x41, 0x03})]
        [InlineData("resistance", new byte[] {0x40, 0xFF, 0x2F})]
        [InlineData("spindown", new byte[] {0x48})]
        public void EachCommandWritesItsBytes(string command, byte[] bytes)
        {
            var channel = new FakeChannel();
            var controlPoint = new CyclingPowerKickrControlPoint(channel, 7);
            var set = new Dictionary<string, Action>
            {
                {"load", () => controlPoint.SetLoad(250)},
                {"level", () => controlPoint.SetStandardMode(CyclingPowerTypes.TrainerLevel.Level3)},
                {"resistance", () => controlPoint.SetResistanceMode(0.25f)},
                {"spindown", () => controlPoint.SetTrainerSpindownMode()}
            };

            set[command]();
            // Stopping the timer keeps a timeout from resending, so exactly one write is seen.
            // With no answer, the state stays Init.
            controlPoint.StopResponseTimer();

            Assert.Equal(bytes, channel.Writes.Single());
            Assert.Equal(SetParamsState.Init, controlPoint.ConfigState);
        }

        class TimingOut : CyclingPowerKickrControlPoint
        {
            public TimingOut(FakeChannel channel) : base(channel, 7) { }
            /// <summary>
            /// Calls the timeout handler directly in place of the timer firing, so each call is one
            /// resend with no waiting.
            /// </summary>
            public void TimeOut() => OnResponseTimeout(null, null);
        }

        [Fact]
        public void ACommandAnsweredAfterRetriesLeavesTheNextOneAllItsRetries()
        {
            var channel = new FakeChannel();
            var controlPoint = new TimingOut(channel);
            Rig.Records(() =>
            {
                controlPoint.SetLoad(250);
                controlPoint.TimeOut();
                controlPoint.TimeOut();
                // An answer 0x02 echoing opcode 0x42 completes SetLoad after two resends. The next
                // command must then get its full three resends again, so a packet starting 0x41 is
                // written four times.
                controlPoint.HandleReceive(new AttributeValueEventArgs {connection = 2, value = new byte[] {0x02, 0x42}});
                controlPoint.SetStandardMode(CyclingPowerTypes.TrainerLevel.Level3);
                for (var i = 0; i < 3; i++) controlPoint.TimeOut();
                controlPoint.StopResponseTimer();
            });
            Assert.Equal(4, channel.Writes.Count(x => x[0] == 0x41));
        }

        [Fact]
        public void AnEchoOfAnotherOpcodeLeavesTheStateAlone()
        {
            var controlPoint = new CyclingPowerKickrControlPoint(new FakeChannel(), 7);
            controlPoint.SetLoad(250);

            // 0x43 is not the pending 0x42, so the answer is only logged and the state stays Init.
            // The matching echo then gives Success and a trainer_mode record with mode 2, on
            // channel 2 taken from the connection number.
            var records = Rig.Records(() => controlPoint.HandleReceive(new AttributeValueEventArgs {connection = 2, value = new byte[] {0x02, 0x43}}));
            Assert.Equal(SetParamsState.Init, controlPoint.ConfigState);
            Assert.DoesNotContain(records, x => !x.StartsWith("log|"));

            records = Rig.Records(() => controlPoint.HandleReceive(new AttributeValueEventArgs {connection = 2, value = new byte[] {0x02, 0x42}}));
            Assert.Equal(SetParamsState.Success, controlPoint.ConfigState);
            Assert.Contains("trainer_mode|2|2|", records);
        }
    }
}
