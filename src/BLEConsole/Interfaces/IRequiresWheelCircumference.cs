/*
 * Marks a device that takes a wheel circumference as a ushort.
 */
namespace BLEConsole.Interfaces
{
	public interface IRequiresWheelCircumference
	{
		void SetWheelCircumference(ushort value);
	}
}
