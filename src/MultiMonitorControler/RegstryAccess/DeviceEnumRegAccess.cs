using System;
using System.Text;
using MultiMonitorControler.Unmanaged;

namespace MultiMonitorControler.RegstryAccess
{
    /// <summary>
    /// Reads the hardware ids of a device from its Enum key, HKLM
    /// SYSTEM\CurrentControlSet\Enum\&lt;instance id&gt; value HardwareID (REG_MULTI_SZ). A HID
    /// collection lists its usage there as HID_DEVICE_UP:pppp_U:uuuu (page, id in hex) and, for a
    /// system device, HID_DEVICE_SYSTEM_xxx.
    /// </summary>
    class DeviceEnumRegAccess
    {
        private const string UsagePrefix = "HID_DEVICE_UP:";
        private const string SystemPrefix = "HID_DEVICE_SYSTEM_";
        private string[] hardwareIds = new string[0];

        public DeviceEnumRegAccess(string inst)
        {
            var ra = new UnmanagedControler.REG_ACCESS();
            ra.key = "SYSTEM\\CurrentControlSet\\Enum\\" + inst;
            ra.entry = "HardwareID";
            ra.exHKY = 0;
            ra.exByte = 1024;
            ra.data = new byte[1024];
            UnmanagedControler.exGetRegEntryByte(ref ra);
            if (0 == ra.result)
            {
                hardwareIds = Encoding.UTF8.GetString(ra.data).Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        /// <summary>
        /// The first hardware id, the most specific one ("" when the key has none).
        /// </summary>
        public string HardwareIDEntry
        {
            get { return (0 < hardwareIds.Length) ? hardwareIds[0] : ""; }
        }

        /// <summary>
        /// The usage entry, e.g. HID_DEVICE_UP:000D_U:0004, or "".
        /// </summary>
        public string GetHardwareID2Usage()
        {
            return Find(UsagePrefix);
        }

        /// <summary>
        /// The usage page of the usage entry (0x000D for a digitizer), 0 without one.
        /// </summary>
        public int GetHardwareID2UsagePage()
        {
            string usage = GetHardwareID2Usage();
            int at = usage.IndexOf("_U:");
            return (0 <= at) ? Hex(usage.Substring(UsagePrefix.Length, at - UsagePrefix.Length)) : 0;
        }

        /// <summary>
        /// The usage id of the usage entry (0x0004 for a touch screen), 0 without one.
        /// </summary>
        public int GetHardwareID2UsageID()
        {
            string usage = GetHardwareID2Usage();
            int at = usage.IndexOf("_U:");
            return (0 <= at) ? Hex(usage.Substring(at + 3)) : 0;
        }

        /// <summary>
        /// The system device entry, e.g. HID_DEVICE_SYSTEM_MOUSE, or "".
        /// </summary>
        public string GetHardwareID2System()
        {
            return Find(SystemPrefix);
        }

        private string Find(string prefix)
        {
            foreach (string id in hardwareIds)
            {
                if (id.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    return id;
                }
            }
            return "";
        }

        private static int Hex(string s)
        {
            int value;
            return int.TryParse(s, System.Globalization.NumberStyles.HexNumber, null, out value) ? value : 0;
        }
    }
}
