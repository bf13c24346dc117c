using System;

namespace Calibration.CabInfo.Panel
{
    /// <summary>
    /// Carries one touch report of the named HID digitizer. STATUS bit0 is set while the panel is
    /// touched; X and Y run 0..32767 along the screen axes at orientation 0.
    /// </summary>
    public class CalibrationRawInputHidEvent : EventArgs
    {
        public String inputDevName { get; set; }
        public int EETI_ID { get; set; }
        public int EETI_STATUS { get; set; }
        public int EETI_X { get; set; }
        public int EETI_Y { get; set; }
    }
}
