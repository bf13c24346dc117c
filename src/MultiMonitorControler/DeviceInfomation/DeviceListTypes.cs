/*
 * Three integer codes that tell apart device, status and combo-box lists.
 */
namespace MultiMonitorControler.DeviceInfomation
{
	public class DeviceListTypes
	{
		public const	int DEVICE_LIST		= 1;
		public const	int STATUS_LIST		= 2;
		public const	int COMBOBOX_LIST	= 3;
	}
}
