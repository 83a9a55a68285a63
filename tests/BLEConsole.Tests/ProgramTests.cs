/*
 * Tests the program as a whole: start-up with and without a dongle, commands given as arguments,
 * the input loop's acknowledgements and errors, log levels, quitting and end of input. It also
 * feeds the BGLib parser byte by byte. The version record carries 5 once the dongle answers and 2
 * when none is found.
 */
using System.Linq;
using Bluegiga;
using Bluegiga.BLE.Events.Connection;
using Bluegiga.BLE.Responses.System;
using Xunit;

namespace BLEConsole.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void StartWritesVersion5OnceTheDongleAnswers()
        {
            using var rig = new Rig().StartDongle().StartProgram();
            rig.Expect(@"^version\|5\|0\.1\.131112\|$");
        }

        [Fact]
        public void StartWithNoDongleLogsItAndExitsWithCode5()
        {
            // With no dongle started, no port is found. The program still writes its version, with
            // 2 instead of 5, and exits with code 5.
            using var rig = new Rig().StartProgram();
            rig.Expect(@"^log\|info\|0\|No Devices Found \|$");
            rig.Expect(@"^version\|2\|0\.1\.131112\|$");
            Assert.Equal(5, rig.WaitExit());
        }

        [Fact]
        public void ArgumentCommandsRunBeforeInputLinesWhichAreAcknowledged()
        {
            using var rig = new Rig().StartDongle("--sensors hr").StartProgram("CONNECT_HR");
            // Arguments run before input, so the search record comes before the acknowledgement.
            // The count of 3 matches a split at each single space, with the double space giving an
            // empty word. The later found record, and no exception, show that QUIT inside this
            // line did not end the program.
            rig.Send("SEND_BEAT  QUIT");
            rig.Expect(@"^searching\|hr\|101\|\|$");
            rig.Expect(@"^ack\|3\|SEND_BEAT  QUIT\|$");
            rig.Expect(@"^found\|hr\|");
            Assert.Equal(0, rig.Sent("failed with exception"));
        }

        [Fact]
        public void EachCommandInTheArgumentsRuns()
        {
            // Port closed is an info record, so it still shows at level 2. It proves QUIT ran
            // after SET_LOG_LEVEL, and the exit code is 0.
            using var rig = new Rig().StartDongle().StartProgram("SET_LOG_LEVEL", "2", "QUIT");
            rig.Expect(@"^log\|info\|0\|Port closed: ");
            Assert.Equal(0, rig.WaitExit());
        }

        [Fact]
        public void LogLevel0ShowsTheDongleTrafficAndLevel3HidesInfo()
        {
            using var rig = Rig.Ready();
            rig.Send("SET_LOG_LEVEL 0");
            rig.Send("CONNECT_HR");
            // At level 0, the bytes sent to and received from the dongle are traced.
            rig.Expect(@"^log\|trace\|0\|tx: 00 05 06 07 C8 00 C8 00 01\|$");
            rig.Expect(@"^log\|trace\|0\|rx: 80 ");
            rig.Expect(@"^found\|hr\|");
            rig.Send("SET_LOG_LEVEL 3");
            // The receipt of SET_LOG_LEVEL 3 is still traced, so a command's received line is
            // logged before the level changes. After that, three seconds pass with no trace, debug
            // or info record while the sc search is found.
            rig.Expect(@"^log\|trace\|0\|received: SET_LOG_LEVEL\|$");
            rig.Send("CONNECT_SC");
            Assert.Empty(rig.After(@"^log\|(trace|debug|info)\|", 3000));
            rig.Expect(@"^found\|spcd\|");
        }

        [Fact]
        public void SendBeatIsAcceptedAndTheLoopGoesOn()
        {
            using var rig = Rig.Ready();
            rig.Send("SEND_BEAT");
            rig.Send("CONNECT_HR");
            rig.Expect(@"^ack\|1\|SEND_BEAT\|$");
            rig.Expect(@"^searching\|hr\|101\|\|$");
        }

        [Fact]
        public void UnmappedCommandsAndUnknownWordsAreLoggedAndTheLoopGoesOn()
        {
            using var rig = Rig.Ready();
            rig.Send("SET_GRADE");
            // SET_GRADE is a known command that is not implemented, so it draws a warning. FLY is
            // unknown and raises an exception that is logged. In both cases the next command still
            // runs.
            rig.Expect(@"^log\|warn\|0\|Not Implemented Yet: SET_GRADE\|$");
            rig.Send("FLY");
            rig.Expect(@"^log\|error\|0\|BLEConsole failed with exception: .*FLY");
            rig.Send("CONNECT_HR");
            rig.Expect(@"^searching\|hr\|101\|\|$");
        }

        [Fact]
        public void QuitClosesThePortAndExitsWith0()
        {
            using var rig = Rig.Ready();
            rig.Send("QUIT");
            rig.Expect(@"^log\|info\|0\|Port closed: .*Bluegiga");
            Assert.Equal(0, rig.WaitExit());
        }

        [Fact]
        public void EndOfInputExitsWith0WithoutRunningTheLastLineAgain()
        {
            using var rig = Rig.Ready();
            rig.Send("CONNECT_HR");
            rig.Expect(@"^searching\|hr\|101\|\|$");
            // Closing the program's input ends it with 0. No Already searching error appears,
            // which shows CONNECT_HR was not run a second time at end of input.
            Assert.Equal(0, rig.Exit());
            Assert.Empty(rig.After("Already searching", 0));
        }

        [Fact]
        public void BGLibWaitsForTheRestOfAPacketSplitOverReads()
        {
            var bglib = new BGLib();
            GetInfoEventArgs info = null;
            bglib.BLEResponseSystemGetInfo += (sender, e) => info = e;
            // The packet is 16 bytes. After the first seven it is still incomplete and no event is
            // raised; the remaining bytes complete it.
            var packet = new byte[] {0x00, 0x0C, 0x00, 0x08, 1, 0, 3, 0, 2, 0, 122, 0, 3, 0, 1, 9};

            foreach (var b in packet.Take(7)) bglib.Parse(b);
            Assert.Null(info);
            foreach (var b in packet.Skip(7)) bglib.Parse(b);

            // Two-byte fields are read little-endian, so 122, 0 gives build 122.
            Assert.Equal(new[] {1, 3, 2, 122, 3, 1, 9}, new[] {info.major, info.minor, info.patch, info.build, info.ll_version, info.protocol_version, info.hw}.Select(x => (int)x));
        }

        [Fact]
        public void BGLibSkipsAMessageNobodyHandles()
        {
            var bglib = new BGLib();
            var disconnected = new System.Collections.Generic.List<DisconnectedEventArgs>();
            bglib.BLEEventConnectionDisconnected += (sender, e) => disconnected.Add(e);
            // The first six bytes form a message with no subscribed handler and are skipped whole.
            // The remaining seven form a disconnected event for connection 2, with reason bytes
            // 0x08 0x02 read little-endian as 0x0208.
            var packets = new byte[] {0x00, 0x02, 0x06, 0x01, 0x04, 0x03, 0x80, 0x03, 0x03, 0x04, 0x02, 0x08, 0x02};

            foreach (var b in packets) bglib.Parse(b);

            var e1 = Assert.Single(disconnected);
            Assert.Equal((2, 0x0208), (e1.connection, e1.reason));
        }
    }
}
