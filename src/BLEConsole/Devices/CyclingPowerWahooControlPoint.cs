using BLEConsole.Interfaces;
using System.Timers;

namespace BLEConsole.Devices
{
    /// <summary>
    /// Opcodes of the Wahoo trainer control point. The set modes are the community-documented
    /// values; the two spindown values are this program's own. An answer to a write starts with
    /// Reserved02, then echoes the opcode answered.
    /// </summary>
    public enum WahooControlPointOpCodes : byte
    {
        Reserved02 = 0x02,
        TrainerSetResistanceMode = 0x40,
        TrainerSetStandardMode = 0x41,
        TrainerSetErgMode = 0x42,
        TrainerInitSpindown = 0x48,
        TrainerSpindownResult = 0x5A
    }

    /// <summary>
    /// Init while a set command waits for its answer, Success once it came.
    /// </summary>
    public enum SetParamsState
    {
        Init,
        Success
    }

    /// <summary>
    /// Writes commands to a Wahoo trainer's control point and times the answer to each.
    /// </summary>
    public class CyclingPowerWahooControlPoint
    {
        // milliseconds to wait for the answer to a write
        const double ResponseTimeout = 2000;

        private readonly IChannel channel;

        private readonly Timer responseTimer = new Timer(ResponseTimeout) { AutoReset = false };

        public CyclingPowerWahooControlPoint(IChannel channel, ushort atthandle)
        {
            this.channel = channel;
            AttHandle = atthandle;
            responseTimer.Elapsed += OnResponseTimeout;
        }

        public ushort AttHandle { get; private set; }

        public SetParamsState ConfigState { get; protected set; }

        /// <summary>
        /// The bytes of the last write, for a retry.
        /// </summary>
        public byte[] LastCommand { get; private set; }

        /// <summary>
        /// Writes to the control point and starts the response timer anew.
        /// </summary>
        protected bool WriteToCharacteristic(byte[] data)
        {
            LastCommand = data;
            responseTimer.Stop();
            var sent = channel.InvokeWriteAttributeCommand(AttHandle, data) == 0;
            responseTimer.Start();
            return sent;
        }

        public void StopResponseTimer()
        {
            responseTimer.Stop();
        }

        protected virtual void OnResponseTimeout(object source, ElapsedEventArgs e)
        {
            Output.Log("Response Timeout", ErrorCodes.DebugLevel.Error);
        }

        public virtual void HandleReceive(IAttributeValueEventArgs e)
        {
            StopResponseTimer();
        }
    }
}
