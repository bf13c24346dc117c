using System;
using MultiMonitorControler.Unmanaged;

namespace MultiMonitorControler
{
    /// <summary>
    /// Every monitor the display driver reports: its device ID (the monitor symbol), its display
    /// device name and its physical name.
    /// </summary>
    class allMonitors
    {
        private MonitorInfomation.MonitorInfo[] monitors;

        public allMonitors()
        {
            monitors = new MonitorInfomation.MonitorInfo[UnmanagedControler.exGetMonitorNumOfMirror()];
            for (int i = 0; i < monitors.Length; i++)
            {
                // MonitorInfo indexes from 1.
                monitors[i] = new MonitorInfomation.MonitorInfo(i + 1);
            }
        }

        public int allMoniNum { get { return monitors.Length; } }

        public string GetMonitorDeviceID(int index) { return monitors[index].getDMI.monitorSymbol; }

        public string GetMonitorDeviceName(int index) { return monitors[index].getDeviceName; }

        public string GetMonitorDeviceString(int index) { return monitors[index].getPhysicalName; }
    }
}
