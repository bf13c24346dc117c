using System;
using System.Windows.Forms;

namespace Calibration.CabInfo.Panel
{
    // PLACEHOLDER: to be written.
    public class PanelRawInput
    {
        public event EventHandler<CalibrationRawInputMouseEvent> EVH_RawInputMouse;
        public event EventHandler<CalibrationRawInputKeyboardEvent> EVH_RawInputKeyboard;
        public event EventHandler<CalibrationRawInputHidEvent> EVH_RawInputHid;
        public void RawInputEntry(IntPtr hwnd) { throw new NotImplementedException(); }
        public void RawInputProc(ref Message m) { throw new NotImplementedException(); }
    }

    public class CalibrationRawInputHidEvent : EventArgs
    {
        public string inputDevName;
        public int EETI_ID;
        public int EETI_STATUS;
        public int EETI_X;
        public int EETI_Y;
    }
}
