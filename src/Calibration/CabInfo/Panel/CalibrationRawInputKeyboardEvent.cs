/*
 * Event data for a raw-input keyboard event: the input device name, an action flag value and a
 * virtual key code. The constructor zeroes both numbers and leaves the name null.
 */
using System;

namespace Calibration.CabInfo.Panel
{
    public class CalibrationRawInputKeyboardEvent : System.EventArgs
    {
        public CalibrationRawInputKeyboardEvent()
        {
            Flags = 0;
            VKey = 0;
        }
        public String inputDevName /* 入力デバイス */
        {
            get;
            set;
        }
        public int Flags      /* 動作フラグ */
        {
            get;
            set;
        }
        public int VKey       /* 仮想コード */
        {
            get;
            set;
        }

    }
}
