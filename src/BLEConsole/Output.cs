/*
 * Writes results and log lines to standard output as single records: a local timestamp and then
 * each field, every one followed by a pipe. The public Write methods turn device readings and
 * status into field lists and pass them to WriteMessage, which builds the line and flushes it at
 * once. Log drops messages below a shared minimum level that starts at Debug and that SetLogLevel
 * changes. A missing channel prints as -1, or as the given search handle in search and disconnect
 * records.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using BLEConsole.Constants;
using BLEConsole.Devices;
using BLEConsole.Interfaces;

namespace BLEConsole
{
	public class Output
	{
		/// <summary>
		/// Ends every field, the timestamp and the last value included, so each record line ends
		/// with this separator.
		/// </summary>
		public const string SEP = "|";
		public static void Write(HeartRate device)
		{
			if (device == null) throw new ArgumentNullException("device");
			WriteHeartRate(device.Rate, device.Channel, device.Rssi, device.SensorContactSupported, device.SensorContactDetected);
		}

		public static void Write(SpeedCadence device)
		{
			if (device == null) throw new ArgumentNullException("device");
			// A stopping device reports speed 0 and a coasting one cadence 0; the odometer field
			// is always written from 0.
			WriteSpeedCadence(device.IsStopping ? 0 : device.Speed, device.IsCoasting ? 0 : device.Cadence, 0f, device.Tempurature, device.Channel, device.Rssi);
		}
		static void WriteSpeedCadence(double speedKm, int cadence, float odometer, float tempurature, IChannel channel, int signalEfficiency)
		{
			// -1 marks an unknown signal value and prints as --; any other value prints with no
			// decimals.
			string efficiency = signalEfficiency == -1 ? "--" : signalEfficiency.ToString("F0");
			// Odometer and temperature use the current culture's F1 format, unlike the invariant
			// fields, so 21.5 may print as 21,5 on some systems.
			WriteMessage("spcd",(channel?.Number ?? -1).ToString(CultureInfo.InvariantCulture),speedKm.ToString(CultureInfo.InvariantCulture),cadence.ToString(CultureInfo.InvariantCulture),efficiency,odometer.ToString("F1"),tempurature.ToString("F1"));
		}

		/// <summary>
		/// Takes already formatted strings, so the caller owns their number format; fields follow
		/// the channel in the order watts, speed, cadence, torque, signal.
		/// </summary>
		public static void WritePower(string watts, string speed, string cadence, string torque, IChannel channel, int signalEfficiency)
		{
			string efficiency = signalEfficiency == -1 ? "--" : signalEfficiency.ToString("F0");
			WriteMessage("power", (channel?.Number ?? -1).ToString(CultureInfo.InvariantCulture), watts, speed, cadence, torque, efficiency);
		}

		static void WriteHeartRate(ushort rate, IChannel channel, int signalEfficiency, bool sensorContactSupported, bool sensorContactDetected)
		{
			var efficiency = signalEfficiency == -1 ? "--" : signalEfficiency.ToString("F0");
			// Rates above 250 are logged at Info instead of written, so 255 yields a log record
			// and no heart record.
			if (ValidHeartRate(rate))
			{
				// Contact support and detection print as 1 or 0.
				WriteMessage("heart", (channel?.Number ?? -1).ToString(CultureInfo.InvariantCulture), rate.ToString(CultureInfo.InvariantCulture), efficiency, sensorContactSupported ? "1" : "0", sensorContactDetected ? "1" : "0");
				return;
			}
			Log("Invalid hr value: " + rate, ErrorCodes.DebugLevel.Info);
		}

		/// <summary>
		/// Spindown records put the channel last, unlike the reading records, which put it right
		/// after the record name.
		/// </summary>
		public static void WriteSpindown(ulong ulSpindown, byte channel)
		{
			WriteMessage("spindown", ulSpindown.ToString(CultureInfo.InvariantCulture), channel.ToString(CultureInfo.InvariantCulture));
		}

		public static void WriteTrainerSpindown(ushort usSpindownTime, float fTemp, ushort usOffset, byte channel)
		{
			WriteMessage("trainer_spindown", usSpindownTime.ToString(CultureInfo.InvariantCulture), fTemp.ToString(CultureInfo.InvariantCulture), usOffset.ToString(CultureInfo.InvariantCulture), channel.ToString(CultureInfo.InvariantCulture));
		}

		public static void WriteInRideParamsSet(byte channel, bool hasProFlywheel, bool spindownEnabled, bool success)
		{
			WriteMessage("inride_set", hasProFlywheel ? "1" : "0", spindownEnabled ? "1" : "0", success ? "1" : "0", channel.ToString(CultureInfo.InvariantCulture));
		}

		public static void WriteInitSpindownSet(byte channel)
		{
			WriteMessage("init_spindown_set", channel.ToString(CultureInfo.InvariantCulture));
		}

		public static void WriteTrainerMode(CyclingPowerTypes.TrainerMode eMode, byte channel)
		{
			// The mode prints as its integer value, not its name.
			WriteMessage("trainer_mode", ((int)eMode).ToString(CultureInfo.InvariantCulture), channel.ToString(CultureInfo.InvariantCulture));
		}

		public static void WriteSearchStarted(string type, IChannel channel, byte searchHandle = 0, string deviceUuid = null)
		{
			// With no channel the search handle, 0 by default, fills the channel field; a null
			// device id becomes an empty field.
			WriteMessage("searching", type, (channel?.Number ?? searchHandle).ToString(CultureInfo.InvariantCulture), deviceUuid ?? string.Empty);
		}

		public static void WriteDeviceDisconnected(string deviceType, IChannel channel, byte searchHandle = 0)
		{
			WriteMessage("disconnected", deviceType, (channel?.Number ?? searchHandle).ToString(CultureInfo.InvariantCulture));
		}

		public static void WriteVersion(string version, bool hasBtleSupport, bool requiresUpdate = false)
		{
			// Gives 5 with BTLE support and 2 without; a required update then overrides either to
			// 6.
			string firmware = hasBtleSupport ? "5" : "2";
			if (requiresUpdate) firmware = "6";

			WriteMessage("version", firmware, version);
		}
		public static bool ValidCadence(int value)
		{
			// Inclusive range: 20 and 240 pass, 19 and 241 fail.
			return value >= 20 && value <= 240;
		}

		public static bool ValidSpeed(double value)
		{
			// Inclusive range: 10 and 240 pass, 9.9 fails.
			return value >= 10 && value <= 240;
		}

		public static bool ValidHeartRate(ushort value)
		{
			// Only an upper bound is checked because a ushort is never negative, so 0 counts as
			// valid.
			return value <= 250;
		}
		/// <summary>
		/// Minimum level for Log, shared by all callers; Log compares enum values, and SetLogLevel
		/// replaces it.
		/// </summary>
		static ErrorCodes.DebugLevel _debugLevel = ErrorCodes.DebugLevel.Debug;

		public static void WriteDeviceFound(string type, string deviceId, IChannel channel, string devName, string powerType, byte addressType, string firmwareVersion, string serialNumber)
		{
			// Only an empty name becomes Unknown; a null name is written as an empty field.
			if (devName == "") devName = "Unknown";


			// Spaces in the device id become colons, so "aa bb cc" prints as aa:bb:cc.
			WriteMessage("found", type, deviceId.Replace(' ', ':'), (channel?.Number ?? -1).ToString(CultureInfo.InvariantCulture), devName, powerType, addressType.ToString(CultureInfo.InvariantCulture), firmwareVersion, serialNumber);
		}

		public static void WriteDeviceDiscovered(string type, string deviceId, IChannel channel, string devName)
		{
			if (devName == "") devName = "Unknown";

			WriteMessage("id", type, deviceId.Replace(' ', ':'), (channel?.Number ?? -1).ToString(CultureInfo.InvariantCulture), devName);
			// Also emits a log record at Info, which appears only when the minimum level lets it
			// through.
			Log($"Discovered {type}: {devName}", ErrorCodes.DebugLevel.Info);
		}
		static string WriteTimestamp()
		{
			// Local day of month, hours, minutes, seconds and milliseconds, with no month or year,
			// followed by the separator.
			return DateTime.Now.ToString("dd:HH:mm:ss:fff") + SEP;
		}

		/// <summary>
		/// Calls compile only in DEBUG builds; it lists each Input member as its number and name
		/// with Console.Write, so the lines get no timestamp or separators.
		/// </summary>
		[Conditional("DEBUG")]
		static void WriteMenu()
		{
			var values = Enum.GetValues(typeof(Input));
			foreach (Input value in values)
			{
				Console.Write(((int)value) + " " + Enum.GetName(typeof(Input), value) + Environment.NewLine);
			}
		}

		static void WriteMessage(params string[] values)
		{
			var output = WriteTimestamp();
			// Appends each value and a pipe to the timestamp, so the fields log and info give the
			// timestamp, then log|info|.
			output = values.Aggregate(output, (current, item) => current + item + SEP);
			Console.WriteLine(output);
			// Flushes after each record so no record waits in the writer's buffer.
			Console.Out.Flush();
		}

		public static void Log(string errorMsg, ErrorCodes.DebugLevel level)
		{
			// Messages without their own code are written with code 0.
			Log(0, errorMsg, level);
		}

		public static void Log(int code, string errorMsg, ErrorCodes.DebugLevel level)
		{
			if (level < _debugLevel) return;
			var levelName = Enum.GetName(typeof(ErrorCodes.DebugLevel), level);
			// A level with no enum member, such as a cast number, has no name and is dropped
			// without output.
			if (levelName == null) return;
			// The level name is lowercased, so Error prints as error.
			WriteMessage("log", levelName.ToLowerInvariant(), code.ToString(CultureInfo.InvariantCulture), errorMsg);
		}

		public static void WriteReceived(int argCount, string message)
		{
			// Echoes a received input line with its token count, which includes empty tokens from
			// repeated spaces.
			WriteMessage("ack", argCount.ToString(CultureInfo.InvariantCulture), message);
		}

		public static void SetLogLevel(byte level)
		{
			// Values above 4 are clamped to 4, so 9 sets the same level as 4; the byte is cast
			// straight to the enum.
			_debugLevel = (ErrorCodes.DebugLevel)(level > 4 ? 4 : level);
		}
	}
}
