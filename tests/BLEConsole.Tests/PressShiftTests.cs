/*
 * Checks PRESS_SHIFT through the key log that the user32 stub writes; 0x10 is the Windows virtual
 * key code for Shift.
 */
using System.IO;
using Xunit;

namespace BLEConsole.Tests
{
    public class PressShiftTests
    {
        [Fact]
        public void PressShiftPressesAndReleasesShift()
        {
            using var rig = Rig.Ready();
            rig.Send("PRESS_SHIFT");
            // Waiting for this acknowledgement makes sure PRESS_SHIFT has run before the key log
            // is read.
            rig.Send("SEND_BEAT");
            rig.Expect(@"^ack\|1\|SEND_BEAT\|$");
            Assert.Equal(new[] {"keybd_event vk=0x10 down", "keybd_event vk=0x10 up"}, File.ReadAllLines(rig.KeyLog));
        }
    }
}
