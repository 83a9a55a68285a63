/*
 * Names eleven device states; members take consecutive values from zero, Initial being 0.
 */
namespace BLEConsole.Constants
{
	public enum DeviceState
	{
		Initial,
		Searching,
		Connecting,
		FindingServices,
		FindingAttributes,
		FindingDescriptors,
		EnablingNotifications,
		EnablingIndications,
		Listening,
		Active,
		Disconnected
	}
}
