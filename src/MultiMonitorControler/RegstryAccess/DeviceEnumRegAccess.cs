using System;

namespace MultiMonitorControler.RegstryAccess
{
    // PLACEHOLDER: to be written.
    class DeviceEnumRegAccess
    {
        public DeviceEnumRegAccess(string inst) { throw new NotImplementedException(); }
        public string HardwareIDEntry { get { throw new NotImplementedException(); } }
        public string GetHardwareID2Usage() { throw new NotImplementedException(); }
        public int GetHardwareID2UsagePage() { throw new NotImplementedException(); }
        public int GetHardwareID2UsageID() { throw new NotImplementedException(); }
        public string GetHardwareID2System() { throw new NotImplementedException(); }
    }
}
