/*
 * Integer constants that classify devices: connection kinds and driver-list kinds as bit fields
 * isolated by CONNECT_TYPE_MASK (0x0F00) and DRIVERS_TYPE_MASK (0xF000), plus sequential
 * controller and device type codes.
 */
namespace MultiMonitorControler.DeviceInfomation
{
    public class DeviceInfoTypes
    {
        public const int CONNECT_USB = 0x00000100;
        public const int CONNECT_COM = 0x00000200;
        public const int CONNECT_TYPE_MASK = 0x00000F00;

        /// <summary>
        /// Each list kind is a distinct single bit inside the 0xF000 field.
        /// </summary>
        public const int DRIVERS_TO_DEVICE_LIST  = 0x00001000;
        public const int DRIVERS_TO_STATUS_LIST  = 0x00002000;
        public const int DRIVERS_TO_UNKNOWN_LIST = 0x00004000;
        public const int DRIVERS_TYPE_MASK = 0x0000F000;
    }

    public class ControllerTypes
    {
        public const int CONTROLLER_RENVITIX = 0;
        public const int CONTROLLER_EXC = 1;
        public const int CONTROLLER_MTR = 2;
    }

    public class DeviceTypes
    {
        public const int DEVICE_USB = 0;
        public const int DEVICE_COM = 1;
        public const int DEVICE_VCP = 2;
    }


}
