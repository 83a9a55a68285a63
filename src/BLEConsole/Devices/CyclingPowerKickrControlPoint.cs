using System;
using BLEConsole.Interfaces;
using System.Timers;

namespace BLEConsole.Devices
{
    /// <summary>
    /// a variant of the CyclingPowerWahooControlPoint class that retries
    /// unanswered commands sent to the Kickr trainer.
    /// </summary>
    public class CyclingPowerKickrControlPoint : CyclingPowerWahooControlPoint
    {
        // number of times to retry setting a command to the Kickr trainer
        const int MaxCommandRetries = 3;

        // number of times the current command has been retried
        private int _commandRetries;

        /// <summary>
        /// Starts with no retries used and in the Success state, so a timeout that arrives before
        /// any set command finds nothing to retry.
        /// </summary>
        public CyclingPowerKickrControlPoint(IChannel channel, ushort atthandle)
            : base(channel, atthandle)
        {

            // Setting retries to 0 in case we trip a resistance commanded without
            // something else being setting back to Success.
            _commandRetries = 0;
            ConfigState = SetParamsState.Success;
        }

        /// <summary>
        /// Runs when no reply arrives in time. It acts only while a set command is pending (Init);
        /// in any other state the timeout is just logged.
        /// </summary>
        protected override void OnResponseTimeout(object source, ElapsedEventArgs e)
        {
            Output.Log((int) ErrorCodes.Code.Timeout, "Response Timeout", ErrorCodes.DebugLevel.Error);

            // On the Kickr, when configuring the load periodically it does not automatically
            // switch back to "Success", but stays on Init, meaning the entire
            // system gets wedged.  Retry the last command, but only if
            // we're in the init state.  If we've retried any number of times and
            // timed out, then bail out.
            if (ConfigState == SetParamsState.Init)
            {
                // We exceeded our command retry limit, just bail, or we're going to
                // massively slow down the system.
                _commandRetries++;
                // With MaxCommandRetries at 3, the command is resent on the first three timeouts
                // and abandoned on the fourth, so it goes out at most four times in all.
                if (_commandRetries <= MaxCommandRetries)
                {

                    // try setting the last command again...
                    // the issue is if the Kickr does NOT respond EVER to ANY set command, the 
                    // system gets wedged.  In fact, there are cases where Kickr requires
                    // 20+ seconds to respond to some commands.  Hence the retry to allow
                    // the Kickr to respond eventually.
                    WriteToCharacteristic(LastCommand);
                }
                else
                {
                    // The counter is reset here, when the command is abandoned, and by each new
                    // command. ConfigState stays Init, so a later timeout before a new reply starts
                    // a fresh round of retries for the same LastCommand.
                    _commandRetries = 0;
                    Output.Log((int) ErrorCodes.Code.Timeout, "Command To Kickr Failed: " + LastCommand, ErrorCodes.DebugLevel.Error);
                }
            }
        }

        /// <summary>
        /// Override that calls the Erg mode sim method below.
        /// </summary>
        /// <param name="watts"></param>
        public void SetLoad(ushort watts)
        {
            // Init has to be set before the write, so a timeout that fires after this write is
            // retried, and a new command gets all its retries. Each public setter below follows
            // the same order.
            ConfigState = SetParamsState.Init;
            _commandRetries = 0;
            TrainerSetErgMode(watts);
        }

        public void SetTrainerSpindownMode()
        {

            ConfigState = SetParamsState.Init;
            _commandRetries = 0;
            TrainerInitSpindown();
        }

        public void SetStandardMode(CyclingPowerTypes.TrainerLevel eLevel)
        {
            ConfigState = SetParamsState.Init;
            _commandRetries = 0;
            TrainerSetStandardMode(eLevel);
        }

        /// <summary>
        /// Write To Trainer
        ///     Writes the Resistance/Scale value to the trainer.
        ///     @IMPORTANT This is the mechanism that actually sets resistance (scale) on the trainer
        /// </summary>
        /// <param name="fpScale">Scale set point</param>
        public void SetResistanceMode(float fpScale)
        {
            ConfigState = SetParamsState.Init;
            _commandRetries = 0;
            TrainerSetResistanceMode(fpScale);
        }

        /// <summary>
        /// Writes the single-byte spindown opcode. It returns false and sends nothing when
        /// AttHandle is 0, but the caller has already set ConfigState to Init.
        /// </summary>
        private bool TrainerInitSpindown()
        {
            Boolean bRet = false;

            // Ensure we have a control point characteristic handle to work with
            if (AttHandle != 0)
            {
                byte[] bytData = { (byte)WahooControlPointOpCodes.TrainerInitSpindown };

                bRet = WriteToCharacteristic(bytData);

            }
            return bRet;
        }

        /// <summary>
        /// Sends a command to the trainer to set it into standard erg mode
        /// (easy, med, or hard).
        /// </summary>
        /// <param name="eLevel"></param>
        /// <returns></returns>
        private bool TrainerSetStandardMode(CyclingPowerTypes.TrainerLevel eLevel)
        {
            Boolean bRet = false;

            // Ensure we have a control point characteristic handle to work with
            if (AttHandle != 0)
            {
                // Two bytes: the opcode, then the level as a raw byte. The enum value is sent
                // unchecked.
                byte[] bytData = { (byte)WahooControlPointOpCodes.TrainerSetStandardMode, (byte)eLevel };

                bRet = WriteToCharacteristic(bytData);

            }
            return bRet;
        }

        /// <summary>
        /// Writes the static Resistance mode command and value to the trainer.
        /// </summary>
        /// <param name="fpScale"></param>
        /// <returns></returns>
        private bool TrainerSetResistanceMode(float fpScale)
        {
            Boolean bRet = false;

            // Ensure we have a control point characteristic handle to work with
            if (AttHandle != 0)
            {
                // Boundary check the inputs
                if (fpScale < 0) { fpScale = 0.0F; }
                // Clamps to 0..1 so the product below fits in 14 bits. For example, 0.25 becomes
                // 0.75 after the inversion and 0.75 * 16383 gives 12287, which is sent as 0xFF,
                // 0x2F (low byte first).
                if (fpScale > 1) { fpScale = 1.0F; }

                // the host system is actually displaying these backwards, so
                // invert the incoming (0-1) scale...
                fpScale = 1 - fpScale;

                // incoming 'scale' factor is there for forward compatibility
                // Encode the scale percentage input into a 16-bit value
                // Scale is from the host, range of 0 - 1.0 
                ushort w = (ushort)(fpScale * 16383);

                // Form the data buffer with the 2-byte UInt16 product
                byte[] bytData = { (byte)WahooControlPointOpCodes.TrainerSetResistanceMode, (byte)w, (byte)(w >> 8) };

                bRet = WriteToCharacteristic(bytData);

            }
            return bRet;
        }

        private bool TrainerSetErgMode(ushort watts)
        {
            Boolean bRet = false;

            // Ensure we have a control point characteristic handle to work with
            if (AttHandle != 0)
            {
                // Watts go out little-endian after the opcode. For example, 250 W is sent as
                // opcode, 0xFA, 0x00.
                byte[] bytData = { (byte)WahooControlPointOpCodes.TrainerSetErgMode, 
                                     (byte)watts, (byte)(watts >> 8)};

                bRet = WriteToCharacteristic(bytData);
            }
            return bRet;
        }

        /// <summary>
        /// Processes the indication from the device
        /// @IMPORTANT indications are *required* by the Wahoo Fitness Spec
        /// 
        /// Following said spec, we *MUST* acknowledge all indications with a confirmation
        ///     @Specification http://applications.wahoofitness.com/hsp/ble-devices.html
        ///      "All indications sent from the CPS to the ASC shall be confirmed by the ASC. If the
        ///       CPS does not receive the confirmation within 30 seconds it will consider the
        ///       indication to have failed although it shall not send the indication again."
        ///  
        /// @MYBAD:
        ///     Apparently writing the Confirmation message within the notification/indication thead 
        ///     was causing a deadlock (or so it seemed to the BLED112 driver dll).  We've moved the 
        ///     message processing to the host loop, but the confirmations are *still* written in the 
        ///     notification thread.  I'm not entirely comfortable with this, but it seems to work 
        ///     without deadlocking.
        /// 
        /// </summary>
        /// <remarks>handling as indication data</remarks>
        /// <param name="e">AttributeValueEventArgs: data passed</param>
        public override void HandleReceive(IAttributeValueEventArgs e)
        {
            // Assumes the payload is at least one byte long; the Reserved02 branch reads a second
            // byte and the spindown branch reads seven bytes in all.
            byte opCode = e.value[0];

            string sOutput = string.Format("ControlPoint.HandleReceive: opCode={0}, length={1}, , value=[ {2}]" + Environment.NewLine,
                Enum.GetName(typeof(WahooControlPointOpCodes), opCode), e.value.Length,
                Helper.ByteArrayToHexString(e.value));
            Output.Log(sOutput, ErrorCodes.DebugLevel.Trace);

            // Stop the response timer.
            StopResponseTimer();

            switch ((WahooControlPointOpCodes)opCode)
            {

                // Reserved02 carries the echoed opcode of the command being answered in byte 1.
                // Only the four set commands mark Success; any other echo leaves ConfigState
                // unchanged.
                case WahooControlPointOpCodes.Reserved02:
                    switch ((WahooControlPointOpCodes)e.value[1])
                    {
                        case WahooControlPointOpCodes.TrainerSetErgMode:
                            ConfigState = SetParamsState.Success;
                            Output.WriteTrainerMode(CyclingPowerTypes.TrainerMode.Erg, e.connection);
                            break;
                        case WahooControlPointOpCodes.TrainerSetStandardMode:
                            ConfigState = SetParamsState.Success;
                            Output.WriteTrainerMode(CyclingPowerTypes.TrainerMode.Standard, e.connection);
                            break;
                        case WahooControlPointOpCodes.TrainerSetResistanceMode:
                            ConfigState = SetParamsState.Success;
                            Output.WriteTrainerMode(CyclingPowerTypes.TrainerMode.Resistance, e.connection);
                            break;
                        case WahooControlPointOpCodes.TrainerInitSpindown:
                            ConfigState = SetParamsState.Success;
                            Output.WriteInitSpindownSet(e.connection);
                            break;
                        default:
                            break;
                    }
                    break;
                // Three little-endian UInt16 values follow the opcode: the decel time in ms, an
                // encoded rate, and a raw sample.
                case WahooControlPointOpCodes.TrainerSpindownResult:
                    int iIndex = 1; // Skip the first byte - the opcode.
                    // Units: MS.  Shortest time is 3 seconds.
                    UInt16 ui16DeceleratingTimeMS = Helper.ToUInt16(e.value, ref iIndex);
                    // Convert by dividing by 100 and subtracting 300.
                    UInt16 ui16RateOfDecel = Helper.ToUInt16(e.value, ref iIndex);
                    // The raw sample value.
                    UInt16 ui16DecelRawValue = Helper.ToUInt16(e.value, ref iIndex);
                    // Decodes the rate as raw/100 - 300. For example, a raw value of 31000 gives
                    // 310.0 - 300 = 10.0.
                    Single dRateOfDecel = ((float)(ui16RateOfDecel / 100.0) - 300);

                    Output.WriteTrainerSpindown(ui16DeceleratingTimeMS, dRateOfDecel, ui16DecelRawValue, e.connection);


                    break;
                default:
                    break;
            }
        }
    }
}
