/*
 * Names seven dongle states with default values, StandBy being zero.
 */
namespace BLEConsole.Constants
{
	public enum DongleState
	{
		StandBy,
		Scanning,
		Connecting,
		FindingServices,
		FindingAttributes,
		FindingDescriptors,
		Listening
	}
}
