/*
 * Carries one raw-input mouse report as event data: the source device name, the move and button
 * flag words, wheel data, raw buttons, movement and cursor fields. It also provides two helpers
 * that test bits in the flag words.
 */
using System;
using System.Windows.Forms;

namespace Calibration.CabInfo.Panel
{
    public class CalibrationRawInputMouseEvent : EventArgs
    {
        public const int MOUSE_ATTRIBUTES_CHANGED = 0x04;					// mouse attributes changed; re-query device
        /// <summary>
        /// Relative movement has the value 0, so chkBitFlags(MOUSE_MOVE_RELATIVE) is always false;
        /// relative input shows as !chkBitFlags(MOUSE_MOVE_ABSOLUTE).
        /// </summary>
        public const int MOUSE_MOVE_RELATIVE = 0x00;
        public const int MOUSE_MOVE_ABSOLUTE = 0x01;
        public const int MOUSE_VIRTUAL_DESKTOP = 0x02;

        public const int RI_MOUSE_LEFT_BUTTON_DOWN = 0x0001;  // Left Button changed to down.
        public const int RI_MOUSE_LEFT_BUTTON_UP = 0x0002;  // Left Button changed to up.
        public const int RI_MOUSE_RIGHT_BUTTON_DOWN = 0x0004;  // Right Button changed to down.
        public const int RI_MOUSE_RIGHT_BUTTON_UP = 0x0008;  // Right Button changed to up.

        public CalibrationRawInputMouseEvent()
        {
        }

        public String inputDevName { get; set; }
        public int Flags { get; set; }
        public int ButtonFlags { get; set; }
        public int ButtonData { get; set; }
        public UInt32 RawButtons { get; set; }
        public int LastX { get; set; }
        public int LastY { get; set; }
        public UInt32 Extra { get; set; }
        public bool cursor { get; set; }
        public int cursorX { get; set; }
        public int cursorY { get; set; }

        /// <summary>
        /// Returns true when any bit of _mask is set in Flags, e.g. Flags 0x03 with mask 0x01 gives
        /// true.
        /// </summary>
        public bool chkBitFlags(int _mask)
        {
            if (0 == (Flags & _mask))
            {
                return (false);
            }
            return (true);
        }
        /// <summary>
        /// The same any-bit test against ButtonFlags, so a mask of 0x0003 is true if either the
        /// left-down or the left-up bit is set.
        /// </summary>
        public bool chkBitButtonFlags(int _mask)
        {
            if (0 == (ButtonFlags & _mask))
            {
                return (false);
            }
            return(true);
        }

    }
}
