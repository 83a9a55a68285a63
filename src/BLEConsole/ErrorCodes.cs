namespace BLEConsole
{
	public static class ErrorCodes
	{
		/// <summary>
		/// Log levels, ordered by severity: Output.Log drops a message below the level set.
		/// </summary>
		public enum DebugLevel
		{
			Trace,
			Debug,
			Info,
			Warn,
			Error
		}

		/// <summary>
		/// The dongle's error codes, as they come in a result or a disconnect reason.
		/// </summary>
		public enum Code : ushort
		{
			InvalidParameter = 0x0180,
			DeviceInWrongState = 0x0181,
			OutOfMemory = 0x0182,
			FeatureNotImplemented = 0x0183,
			CommandNotRecognized = 0x0184,
			Timeout = 0x0185,
			NotConnected = 0x0186,
			Flow = 0x0187,
			UserAttribute = 0x0188,
			InvalidLicenseKey = 0x0189,
			CommandTooLong = 0x018A,
			OutOfBonds = 0x018B,
			ScriptOverflow = 0x018C,
			AuthenticationFailure = 0x0205,
			PinOrKeyMissing = 0x0206,
			MemoryCapacityExceeded = 0x0207,
			ConnectionTimeout = 0x0208,
			ConnectionLimitExceeded = 0x0209,
			CommandDisallowed = 0x020C,
			InvalidCommandParameters = 0x0212,
			RemoteUserTerminatedConnection = 0x0213,
			ConnectionTerminatedByLocalHost = 0x0216,
			LLResponseTimeout = 0x0222,
			LLInstantPassed = 0x0228,
			ControllerBusy = 0x023A,
			UnacceptableConnectionInterval = 0x023B,
			DirectedAdvertisingTimeout = 0x023C,
			MICFailure = 0x023D,
			ConnectionFailedToBeEstablished = 0x023E
		}
	}
}
