/*
 * Turns a window's raw input into managed events. RawInputEntry must run first with the window
 * handle; after that, the window procedure has to pass each message to RawInputProc. RawInputProc
 * copies the WM_INPUT packet into an unmanaged buffer, reads its header and looks up the device
 * name. It then hands the payload to RaiseMouse, RaiseKeyboard or RaiseHid according to the header
 * type. Each of these copies fields into event args and raises its event. No state is kept between
 * messages except the event subscriptions.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Win.RawInput;

namespace Calibration.CabInfo.Panel
{
    /// <summary>
    /// Registers a window for raw input from touch screens, mice and keyboards and turns its
    /// WM_INPUT messages into mouse, keyboard and HID events that carry the device name.
    /// </summary>
    public class PanelRawInput
    {
        /// <summary>
        /// The touch report, the plainest single-touch digitizer layout: byte 0 report id, byte 1
        /// status (bit0 tip switch), byte 2 contact id, bytes 3-4 X and bytes 5-6 Y (little
        /// endian, 0..32767).
        /// </summary>
        private const int HID_REPORT_STATUS = 1;
        private const int HID_REPORT_ID = 2;
        private const int HID_REPORT_X = 3;
        private const int HID_REPORT_Y = 5;
        /// <summary>
        /// The shortest report that can be parsed: the last byte read is Y's high byte at offset 6,
        /// so a report needs 7 bytes.
        /// </summary>
        private const int HID_REPORT_SIZE = 7;

        /// <summary>
        /// Handlers run synchronously on the thread that calls RawInputProc, before that call
        /// returns.
        /// </summary>
        public event EventHandler<CalibrationRawInputMouseEvent> EVH_RawInputMouse;
        public event EventHandler<CalibrationRawInputKeyboardEvent> EVH_RawInputKeyboard;
        public event EventHandler<CalibrationRawInputHidEvent> EVH_RawInputHid;

        /// <summary>
        /// Registers the touch screen, mouse and keyboard collections for the window, also while
        /// it is not in the foreground.
        /// </summary>
        public void RawInputEntry(IntPtr hwnd)
        {
            // One entry per usage page and usage pair: the digitizer touch screen, the generic
            // mouse and the generic keyboard.
            Api.RAWINPUTDEVICE[] rid = new Api.RAWINPUTDEVICE[3];
            rid[0].usUsagePage = Api.HID_USAGE_PAGE_DIGITIZER;
            rid[0].usUsage = Api.HID_USAGE_DIGITIZER_TOUCH_SCREEN;
            rid[1].usUsagePage = Api.HID_USAGE_PAGE_GENERIC;
            rid[1].usUsage = Api.HID_USAGE_GENERIC_MOUSE;
            rid[2].usUsagePage = Api.HID_USAGE_PAGE_GENERIC;
            rid[2].usUsage = Api.HID_USAGE_GENERIC_KEYBOARD;
            for (int i = 0; i < rid.Length; i++)
            {
                // With RIDEV_INPUTSINK the window receives input even when it is not in the
                // foreground; this flag requires a non-null hwndTarget.
                rid[i].dwFlags = Api.RIDEV_INPUTSINK;
                rid[i].hwndTarget = hwnd;
            }
            // A failed registration is only traced; the caller is not told, and no WM_INPUT
            // messages will arrive.
            bool ret = Api.RegisterRawInputDevices(rid, (uint)rid.Length, (uint)Marshal.SizeOf(typeof(Api.RAWINPUTDEVICE)));
            Trace.WriteLine("TRACE: PanelRawInput::RawInputEntry()=" + ret.ToString());
        }

        /// <summary>
        /// Handles WM_INPUT and ignores every other message. One event is raised per mouse or
        /// keyboard input and one per HID report.
        /// </summary>
        public void RawInputProc(ref Message m)
        {
            if (Api.WM_INPUT != m.Msg)
            {
                return;
            }
            uint headerSize = (uint)Marshal.SizeOf(typeof(Api.RAWINPUTHEADER));
            uint size = 0;
            // The first call passes no buffer and only fills size; any non-zero return drops the
            // message.
            if (0 != Api.GetRawInputData(m.LParam, Api.RID_INPUT, IntPtr.Zero, ref size, headerSize))
            {
                return;
            }
            IntPtr buff = Marshal.AllocHGlobal((int)size);
            try
            {
                // The second call returns the number of bytes copied; a short copy drops the
                // message, and the finally block still frees the buffer.
                if (size != (uint)Api.GetRawInputData(m.LParam, Api.RID_INPUT, buff, ref size, headerSize))
                {
                    return;
                }
                Api.RAWINPUTHEADER header = (Api.RAWINPUTHEADER)Marshal.PtrToStructure(buff, typeof(Api.RAWINPUTHEADER));
                // The device-specific payload starts right after the header.
                IntPtr data = IntPtr.Add(buff, (int)headerSize);
                // The name is resolved for every type before dispatch, so each event carries it,
                // or "" when it cannot be read.
                string devName = DeviceName(header.hDevice);
                if (Api.RIM_TYPEMOUSE == header.dwType)
                {
                    RaiseMouse(devName, (Api.RAWMOUSE)Marshal.PtrToStructure(data, typeof(Api.RAWMOUSE)));
                }
                else if (Api.RIM_TYPEKEYBOARD == header.dwType)
                {
                    RaiseKeyboard(devName, (Api.RAWKEYBOARD)Marshal.PtrToStructure(data, typeof(Api.RAWKEYBOARD)));
                }
                else if (Api.RIM_TYPEHID == header.dwType)
                {
                    RaiseHid(devName, data);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buff);
            }
        }

        /// <summary>
        /// The device's interface path, or "" when the input has no device or the name cannot be
        /// read.
        /// </summary>
        private string DeviceName(IntPtr hDevice)
        {
            uint size = 0;
            // The first call passes no buffer and sets size to the name's length in characters.
            if ((IntPtr.Zero == hDevice) || (0 != Api.GetRawInputDeviceInfo(hDevice, Api.RIDI_DEVICENAME, IntPtr.Zero, ref size)))
            {
                return "";
            }
            // size counts characters, so the byte count scales by the character size; for example,
            // 60 characters of 2 bytes each need 120 bytes.
            IntPtr buff = Marshal.AllocHGlobal((int)size * Marshal.SystemDefaultCharSize);
            try
            {
                // A negative return is treated as a failure.
                if (0 > Api.GetRawInputDeviceInfo(hDevice, Api.RIDI_DEVICENAME, buff, ref size))
                {
                    return "";
                }
                // The name is read up to its terminating NUL.
                return Marshal.PtrToStringAuto(buff);
            }
            finally
            {
                Marshal.FreeHGlobal(buff);
            }
        }

        private void RaiseMouse(string _devName, Api.RAWMOUSE _mouse)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave it null.
            EventHandler<CalibrationRawInputMouseEvent> raiseEvent = EVH_RawInputMouse;
            if (raiseEvent != null)
            {
                CalibrationRawInputMouseEvent eventArgs = new CalibrationRawInputMouseEvent();
                eventArgs.inputDevName = _devName;
                eventArgs.Flags = _mouse.usFlags;
                eventArgs.ButtonFlags = _mouse.usButtonFlags;
                eventArgs.ButtonData = _mouse.usButtonData;
                eventArgs.RawButtons = _mouse.ulRawButtons;
                eventArgs.LastX = _mouse.lLastX;
                eventArgs.LastY = _mouse.lLastY;
                eventArgs.Extra = _mouse.ulExtraInformation;
                raiseEvent(this, eventArgs);
            }
        }

        private void RaiseKeyboard(string _devName, Api.RAWKEYBOARD _keyboard)
        {
            EventHandler<CalibrationRawInputKeyboardEvent> raiseEvent = EVH_RawInputKeyboard;
            if (raiseEvent != null)
            {
                CalibrationRawInputKeyboardEvent eventArgs = new CalibrationRawInputKeyboardEvent();
                eventArgs.inputDevName = _devName;
                eventArgs.Flags = _keyboard.Flags;
                eventArgs.VKey = _keyboard.VKey;
                raiseEvent(this, eventArgs);
            }
        }

        /// <summary>
        /// Reports shorter than the touch layout are skipped.
        /// </summary>
        private void RaiseHid(string _devName, IntPtr _data)
        {
            EventHandler<CalibrationRawInputHidEvent> raiseEvent = EVH_RawInputHid;
            // dwSizeHid is the size of one report and dwCount is the number of reports packed in
            // this packet.
            Api.RAWHID hid = (Api.RAWHID)Marshal.PtrToStructure(_data, typeof(Api.RAWHID));
            if ((raiseEvent == null) || (HID_REPORT_SIZE > hid.dwSizeHid))
            {
                return;
            }
            // The reports follow the RAWHID structure back to back.
            IntPtr report = IntPtr.Add(_data, Marshal.SizeOf(typeof(Api.RAWHID)));
            for (uint i = 0; i < hid.dwCount; i++)
            {
                CalibrationRawInputHidEvent eventArgs = new CalibrationRawInputHidEvent();
                eventArgs.inputDevName = _devName;
                eventArgs.EETI_STATUS = Marshal.ReadByte(report, HID_REPORT_STATUS);
                eventArgs.EETI_ID = Marshal.ReadByte(report, HID_REPORT_ID);
                // Little-endian: for example, bytes 0x34 then 0x12 give 0x1234, which is 4660.
                eventArgs.EETI_X = Marshal.ReadByte(report, HID_REPORT_X) | (Marshal.ReadByte(report, HID_REPORT_X + 1) << 8);
                eventArgs.EETI_Y = Marshal.ReadByte(report, HID_REPORT_Y) | (Marshal.ReadByte(report, HID_REPORT_Y + 1) << 8);
                raiseEvent(this, eventArgs);
                // The step is the device's own report size rather than HID_REPORT_SIZE, so reports
                // longer than 7 bytes stay aligned.
                report = IntPtr.Add(report, (int)hid.dwSizeHid);
            }
        }
    }
}
