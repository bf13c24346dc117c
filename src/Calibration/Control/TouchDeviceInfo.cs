/*
 * Records one touch device's registry key and mouse-mode flag, and at construction asks
 * DriverCommunication.TouchDevice for its rawInputDeviceSymbol. displayDevName starts empty.
 */
namespace Calibration.Control
{
    class TouchDeviceInfo
    {
        public TouchDeviceInfo(string _regKey, bool _mouse)
        {
            try
            {
                this.regKey = _regKey;
                this.mouseMode = _mouse;
                this.displayDevName = "";
                // If creating TouchDevice throws, the catch only writes a trace line,
                // touchDeviceSymbol stays null, and regKey and mouseMode keep the values already
                // set.
                DriverCommunication.TouchDevice touchDevice = new DriverCommunication.TouchDevice(this.regKey, this.mouseMode);
                this.touchDeviceSymbol = touchDevice.rawInputDeviceSymbol;
                System.Diagnostics.Trace.WriteLine("TRACE: TouchDeviceInfo() touchDeviceSymbol=" + this.touchDeviceSymbol);
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: TouchDeviceInfo::TouchDeviceInfo()");
            }
        }
        public string regKey { get; set; }
        public bool mouseMode { get; set; }
        public string touchDeviceSymbol { get; set; }
        public string displayDevName { get; set; }
    }
}
