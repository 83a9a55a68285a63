using Bluegiga;

namespace BLEConsole
{
	/// <summary>
	/// Logs every packet to and from the dongle at Trace level.
	/// </summary>
	public class BGLibTraceLogger
	{
		public BGLibTraceLogger(BGLib bglib)
		{
			bglib.PacketSent += (sender, packet) => Output.Log("tx: " + Helper.ByteArrayToHexString(packet), ErrorCodes.DebugLevel.Trace);
			bglib.PacketReceived += (sender, packet) => Output.Log("rx: " + Helper.ByteArrayToHexString(packet), ErrorCodes.DebugLevel.Trace);
		}
	}
}
