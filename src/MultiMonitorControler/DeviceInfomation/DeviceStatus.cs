/*
 * Turns three device node values, a status, a problem code and a third value, into one started or
 * not-started answer.
 */
using System;

namespace MultiMonitorControler.DeviceInfomation
{
    class DeviceStatus
    {
        /// <summary>
        /// デバイスステータス
        /// </summary>
        int st;
        /// <summary>
        /// 問題状態
        /// </summary>
        int pr;
        int cr;

        public DeviceStatus(int st, int pr, int cr)
        {
            this.st = st;
            this.pr = pr;
            this.cr = cr;
        }

        /// <summary>
        /// L_起動状態チェック
        /// </summary>
        public Boolean StartCheck()
        {
            // Only one path yields true: the third value and the problem code are both zero and
            // bit 0x8 of the status is set. Every other combination reaches an assignment of
            // false.
            Boolean retc = true;

            if (cr != 0)
            {
                if ((cr & 0xd) != 0 || (cr & 0x25) != 0)
                {
                    retc = false;
                }
                else
                {
                    retc = false;
                }
            }
            else if ((pr & 0x16) != 0 && (st & DeviceNodeStatus.DN_HAS_PROBLEM) != 0)
            {
                retc = false;
            }
            else if (pr != 0)
            {
                retc = false;
            }
            else
            {
                Boolean hasProblem = false;
                if ((st & DeviceNodeStatus.DN_HAS_PROBLEM) != 0)
                {
                    hasProblem = true;
                }
                if ((st & 0x8000) != 0)
                {
                    hasProblem = true;
                }

                if ((st & 0x8) != 0)
                {
                    retc = true;
                }
                else if( hasProblem )
                {
                    retc = false;
                }
                else
                {
                    retc = false;
                }
            }
            return (retc);
        }
    }
}
