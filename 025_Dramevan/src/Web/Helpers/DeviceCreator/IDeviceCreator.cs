/*
 * Contract that reports whether it can create a device, then creates it.
 */
namespace Dramevan.Web.Helpers.DeviceCreator
{
	public interface IDeviceCreator
	{
		bool CanCreate();
		void CreateDevice();
	}
}
