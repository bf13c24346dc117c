/*
 * Restarts a device, given its instance ID, using one of several sequences of disable, enable,
 * restart and bus-rescan calls made through UnmanagedControler. The RestartMode setting chooses
 * the sequence. Each sequence ORs the call results into one status, so any nonzero result survives
 * to the return value, and it sleeps for configured waits between steps. The StateCheck methods
 * poll DeviceStatusCheck until the device reaches the wanted state or a time budget runs out,
 * using FormSleep to keep each pass near a fixed length. All of this blocks the calling thread; in
 * test mode StateCheck also lists child states in the given ListBox.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

using MultiMonitorControler.Unmanaged;
using MultiMonitorControler.Forms;
using MultiMonitorControler.Panels;
using MultiMonitorControler.ProcessControler;
using MultiMonitorControler.DeviceInfomation;

namespace MultiMonitorControler
{
    public class DeviceRestart
    {
        /// <summary>
        /// Read once from the TestStateCheckMode setting in the constructor, so later setting
        /// changes do not reach an existing instance.
        /// </summary>
        private bool StateCheckMode;
        /// <summary>
        /// Optional. Every use checks for null, so passing null just turns off the on-screen
        /// listing.
        /// </summary>
        private ListBox StateListBox;

        public DeviceRestart(ListBox lbox)
        {
            StateCheckMode = Properties.Settings.Default.TestStateCheckMode;
            StateListBox = lbox;
        }
        //********************************************************************************
        /// <summary>
        /// デバイス再起動
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <returns>0=success, -1=fail</returns>
        //********************************************************************************
        public int Restart(string instId)
        {
            // Read on each call, so a setting change applies to the next restart. Values with no
            // case of their own, as well as 0, fall through to mode 0.
            int mode = Properties.Settings.Default.RestartMode;
            Trace.WriteLine("TRACE: Restart mode = " + mode);
            switch (mode)
            {
                case 1: return this.RestartMode1(instId);
                case 10: return this.RestartMode10(instId);
                case 11: return this.RestartMode11(instId);
                case 12: return this.RestartMode12(instId);
                case 2: return this.RestartMode2(instId);
                case 20: return this.RestartMode20(instId);
                case 21: return this.RestartMode21(instId);
                case 22: return this.RestartMode22(instId);
                case 23: return this.RestartMode23(instId);
                case 0:
                default:
                    return this.RestartMode0(instId);
            }
        }

        //********************************************************************************
        /// <summary>
        /// デバイス再起動 前提 chkDeviceStop成功 通常再起動
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <returns>0=success, -1=fail</returns>
        //********************************************************************************
        private int RestartMode0(string instId)
        {
            // Steps are chained through sts: each later step runs only while sts is still 0, so a
            // failed disable skips enable and restart. With -1 meaning failure, 0 | -1 = -1, and
            // sts stays -1 after that.
            int sts = 0;
            if (Properties.Settings.Default.RestartDeviceDisable)
            {
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceDisable()");
                int tRet = UnmanagedControler.exDevMgrDeviceDisable(instId);
                sts |= tRet;
                if (0 < Properties.Settings.Default.RestartDeviceDisableWait)
                {
                    Trace.WriteLine("TRACE: Restart::exDevMgrDeviceDisable() wait");
                    Thread.Sleep(Properties.Settings.Default.RestartDeviceDisableWait);
                }
            }
            // If RestartDeviceDisable is off, sts is still 0 here and enable runs on its own.
            if (Properties.Settings.Default.RestartDeviceEnable && (0 == sts))
            {
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceEnable()");
                int tRet = UnmanagedControler.exDevMgrDeviceEnable(instId);
                sts |= tRet;
                if (0 < Properties.Settings.Default.RestartDeviceEnableWait)
                {
                    Trace.WriteLine("TRACE: Restart::exDevMgrDeviceEnable() wait");
                    Thread.Sleep(Properties.Settings.Default.RestartDeviceEnableWait);
                }
            }
            if (Properties.Settings.Default.RestartDevice && (0 == sts))
            {
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceRestart()");
                int tRet = UnmanagedControler.exDevMgrDeviceRestart(instId);
                sts |= tRet;
                if (0 < Properties.Settings.Default.RestartDeviceWait)
                {
                    Trace.WriteLine("TRACE: Restart::exDevMgrDeviceRestart() wait");
                    Thread.Sleep(Properties.Settings.Default.RestartDeviceWait);
                }
            }
            return sts;
        }
        //********************************************************************************
        /// <summary>
        /// デバイス再起動 前提 chkDeviceStop成功 通常再起動
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <returns>0=success, -1=fail</returns>
        //********************************************************************************
        private int RestartMode1(string instId)
        {
            int sts = 0;
            Trace.WriteLine("TRACE: Restart::exDevMgrDeviceRestart()");
            int tRet = UnmanagedControler.exDevMgrDeviceRestart(instId);
            sts |= tRet;
            if (0 < Properties.Settings.Default.RestartDeviceWait)
            {
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceRestart() wait");
                Thread.Sleep(Properties.Settings.Default.RestartDeviceWait);
            }
            // Polls for up to 3000 ms, every 100 ms, until the device reports enabled. The poll
            // result is not ORed into sts, so sts reflects only the restart call.
            this.StateCheckEnable(instId, 3000, 100);

            return sts;
        }
        //********************************************************************************
        /// <summary>
        /// デバイス再起動 前提 chkDeviceStop成功 通常再起動、待機、通常再起動、待機
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <returns>0=success, -1=fail</returns>
        //********************************************************************************
        private int RestartMode10(string instId)
        {
            int sts = 0;
            
            // Both rounds always run; the second is not skipped when the first fails, and sts ends
            // as -1 if either round returned -1.
            int tRet = RestartMode1(instId);
            sts |= tRet;

            // These are fixed 1000 ms pauses, separate from the RestartDeviceWait setting used
            // inside each round.
            Thread.Sleep(1000);

            tRet = RestartMode1(instId);
            sts |= tRet;

            Thread.Sleep(1000);

            return sts;
        }
        //********************************************************************************
        /// <summary>
        /// デバイス再起動 前提 chkDeviceStop成功 通常再起動、待機、子デバイス全部再起動
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <returns>0=success, -1=fail</returns>
        //********************************************************************************
        private int RestartMode11(string instId)
        {
            int sts = 0;

            // The child list is taken before the parent restart, so the loop below works on the
            // instance IDs saved at that moment.
            DeviceStatusCheck chk = new DeviceStatusCheck(instId);
            chk.chkChildDevice();

            Trace.WriteLine("TRACE: Restart::exDevMgrDeviceRestart() " + instId);
            int tRet = UnmanagedControler.exDevMgrDeviceRestart(instId);
            sts |= tRet;

            if ( 0 < Properties.Settings.Default.RestartDeviceWait)
            {
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceRestart() wait");
                Thread.Sleep(Properties.Settings.Default.RestartDeviceWait);
            }
            this.StateCheckEnable(instId, 3000, 100);

            // Restarts at most RestartChildNum children, in saved order. With 5 saved children and
            // RestartChildNum 2, i=0 restarts and continues because 1 < 2, then i=1 restarts and
            // breaks because 2 >= 2. With RestartChildNum at 0 or less, the first child is still
            // restarted before the check breaks.
            for (int i = 0; i < chk.getSaveChildNum; i++)
            {
                string childInstid = chk.getSaveChildInst(i);
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceRestart() " + childInstid);
                tRet = UnmanagedControler.exDevMgrDeviceRestart(childInstid);
                sts |= tRet;
                if( (i+1) >= Properties.Settings.Default.RestartChildNum)
                {
                    break;
                }
            }

            return sts;
        }
        //********************************************************************************
        /// <summary>
        /// デバイス再起動 前提 chkDeviceStop成功 通常再起動、待機、BUS再スキャン
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <returns>0=success, -1=fail</returns>
        //********************************************************************************
        private int RestartMode12(string instId)
        {
            int sts = 0;

            Trace.WriteLine("TRACE: Restart::exDevMgrDeviceRestart() " + instId);
            int tRet = UnmanagedControler.exDevMgrDeviceRestart(instId);
            sts |= tRet;

            if (0 < Properties.Settings.Default.RestartDeviceWait)
            {
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceRestart() wait");
                Thread.Sleep(Properties.Settings.Default.RestartDeviceWait);
            }
            this.StateCheckEnable(instId, 3000, 100);

            Trace.WriteLine("TRACE: Restart::exDevMgrRescanInstSync() ");
            // The rescan runs after the device reports enabled, or after the 3000 ms poll gives
            // up. Its result stays in tRet and does not affect sts.
            tRet = UnmanagedControler.exDevMgrRescanSync();
            Trace.WriteLine("TRACE: Restart::exDevMgrRescanInstSync() finish");

            return sts;
        }
        //********************************************************************************
        /// <summary>
        /// デバイス再起動 前提 chkDeviceStop成功 
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <returns>0=success, -1=fail</returns>
        //********************************************************************************
        private int RestartMode13(string instId)
        {
            int sts = 0;
            return sts;
        }
        //********************************************************************************
        /// <summary>
        /// デバイス再起動 前提 chkDeviceEnable成功 disable-enable
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <returns>0=success, -1=fail</returns>
        //********************************************************************************
        private int RestartMode2(string instId)
        {
            int sts = 0;
            Trace.WriteLine("TRACE: Restart::exDevMgrDeviceDisable()");
            // Unlike mode 0, enable runs even when disable fails, and no step polls the device
            // state; only the configured sleeps separate the steps.
            int tRet = UnmanagedControler.exDevMgrDeviceDisable(instId);
            sts |= tRet;

            if (0 < Properties.Settings.Default.RestartDeviceDisableWait)
            {
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceDisable() wait");
                Thread.Sleep(Properties.Settings.Default.RestartDeviceDisableWait);
            }
            Trace.WriteLine("TRACE: Restart::exDevMgrDeviceEnable()");
            tRet = UnmanagedControler.exDevMgrDeviceEnable(instId);
            sts |= tRet;

            if ( 0 < Properties.Settings.Default.RestartDeviceEnableWait)
            {
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceEnable() wait");
                Thread.Sleep(Properties.Settings.Default.RestartDeviceEnableWait);
            }

            return sts;
        }
        //********************************************************************************
        /// <summary>
        /// デバイス再起動 前提 chkDeviceEnable成功 RestartMode20を2回
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <returns>0=success, -1=fail</returns>
        //********************************************************************************
        private int RestartMode21(string instId)
        {
            int sts = 0;
            int tRet;
            // Runs the full disable-enable cycle twice. The second run does not depend on the
            // first one's result, and either failure leaves sts nonzero.
            tRet = this.RestartMode20(instId);
            sts |= tRet;
            tRet = this.RestartMode20(instId);
            sts |= tRet;

            return sts;
        }
        //********************************************************************************
        /// <summary>
        /// デバイス再起動 前提 chkDeviceEnable成功 stateCheck！
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <returns>0=success, -1=fail</returns>
        //********************************************************************************
        private int RestartMode20(string instId)
        {
            int sts = 0;
            Trace.WriteLine("TRACE: Restart::exDevMgrDeviceDisable()");
            int tRet = UnmanagedControler.exDevMgrDeviceDisable(instId);
            sts |= tRet;

            if (0 < Properties.Settings.Default.RestartDeviceDisableWait)
            {
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceDisable() wait");
                Thread.Sleep(Properties.Settings.Default.RestartDeviceDisableWait);
            }
            // Waits up to 3000 ms for the device to read as disabled, so enable follows a
            // confirmed disable when the device reports it in time. On timeout, enable is still
            // sent.
            this.StateCheckDisable(instId, 3000, 100);

            Trace.WriteLine("TRACE: Restart::exDevMgrDeviceEnable()");
            tRet = UnmanagedControler.exDevMgrDeviceEnable(instId);
            sts |= tRet;

            if ( 0 < Properties.Settings.Default.RestartDeviceEnableWait)
            {
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceEnable() wait");
                Thread.Sleep(Properties.Settings.Default.RestartDeviceEnableWait);
            }
            // As in the other modes, the poll result is dropped, so the return value reflects only
            // the disable and enable calls.
            this.StateCheckEnable(instId, 3000, 100);


            return sts;
        }
        //********************************************************************************
        /// <summary>
        /// デバイス再起動 前提 chkDeviceEnable成功 disable-rescan-enable
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <returns>0=success, -1=fail</returns>
        //********************************************************************************
        private int RestartMode22(string instId)
        {
            int sts = 0;
            Trace.WriteLine("TRACE: Restart::exDevMgrDeviceDisable()");
            int tRet = UnmanagedControler.exDevMgrDeviceDisable(instId);
            sts |= tRet;

            if (0 < Properties.Settings.Default.RestartDeviceDisableWait)
            {
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceDisable() wait");
                Thread.Sleep(Properties.Settings.Default.RestartDeviceDisableWait);
            }
            this.StateCheckDisable(instId, 3000, 100);

            Trace.WriteLine("TRACE: Restart::exDevMgrRescanInstSync() ");
            // The first rescan runs while the device is disabled. Its result, like that of the
            // second rescan, is kept only in tRet.
            tRet = UnmanagedControler.exDevMgrRescanSync();
            Trace.WriteLine("TRACE: Restart::exDevMgrRescanInstSync() finish");

            Trace.WriteLine("TRACE: Restart::exDevMgrDeviceEnable()");
            tRet = UnmanagedControler.exDevMgrDeviceEnable(instId);
            sts |= tRet;

            if ( 0 < Properties.Settings.Default.RestartDeviceEnableWait)
            {
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceEnable() wait");
                Thread.Sleep(Properties.Settings.Default.RestartDeviceEnableWait);
            }
            this.StateCheckEnable(instId, 3000, 100);

            Trace.WriteLine("TRACE: Restart::exDevMgrRescanInstSync() ");
            // A second rescan runs once the device is enabled again, under the same rule for its
            // result.
            tRet = UnmanagedControler.exDevMgrRescanSync();
            Trace.WriteLine("TRACE: Restart::exDevMgrRescanInstSync() finish");
            return sts;
        }
        //********************************************************************************
        /// <summary>
        /// デバイス再起動 前提 chkDeviceEnable成功 disable-rescan-enable
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <returns>0=success, -1=fail</returns>
        //********************************************************************************
        private int RestartMode23(string instId)
        {
            int sts = 0;

            // Application.DoEvents processes pending window messages, such as repaints and
            // WM_DEVICECHANGE, between the long blocking steps. Any handler those messages trigger
            // runs here, inside this restart call.
            Application.DoEvents();
            Trace.WriteLine("TRACE: Restart::exDevMgrDeviceDisable()");
            int tRet = UnmanagedControler.exDevMgrDeviceDisable(instId);
            sts |= tRet;

            if (0 < Properties.Settings.Default.RestartDeviceDisableWait)
            {
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceDisable() wait");
                Thread.Sleep(Properties.Settings.Default.RestartDeviceDisableWait);
            }
            this.StateCheckDisable(instId, 3000, 100);

            Application.DoEvents();
            // Unlike mode 22, there is only one rescan, between disable and enable, and none after
            // enable.
            tRet = UnmanagedControler.exDevMgrRescanSync();
            Application.DoEvents();

            Trace.WriteLine("TRACE: Restart::exDevMgrDeviceEnable()");
            tRet = UnmanagedControler.exDevMgrDeviceEnable(instId);
            sts |= tRet;

            if (0 < Properties.Settings.Default.RestartDeviceEnableWait)
            {
                Trace.WriteLine("TRACE: Restart::exDevMgrDeviceEnable() wait");
                Thread.Sleep(Properties.Settings.Default.RestartDeviceEnableWait);
            }
            this.StateCheckEnable(instId, 3000, 100);

            return sts;
        }
        //********************************************************************************
        /// <summary>
        /// デバイス状態チェック 成功はenabled以外
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <param name="limitMs">待ち時間</param>
        /// <param name="sleepMs">チェック間隔</param>
        /// <returns>true=成功(enabled以外)</returns>
        //********************************************************************************
        public bool StateCheck(string instId, int limitMs, int sleepMs)
        {

            Trace.WriteLine("TRACE: DeviceRestart::StateCheck() in");
            int limit = limitMs;
            int sleep = sleepMs;
            // The same FormSleep is reused for every pass. DifferGet's value is treated as the
            // pass's elapsed milliseconds, and Span is set to the rest of the pass before
            // SleepStart is called.
            FormSleep slp = new FormSleep(sleep, 10);
            while (0 < limit)
            {
                slp.DifferSet();
                // In test mode the list box is emptied and refilled on every pass, so it shows the
                // latest snapshot rather than a history.
                if (this.StateCheckMode && (null != this.StateListBox))
                {
                    while (0 < this.StateListBox.Items.Count)
                    {
                        this.StateListBox.Items.RemoveAt(0);
                    }
                    this.StateListBox.Items.Add(" DEVICE : " + instId);
                }
                // A new DeviceStatusCheck is made on each pass, so every check reads fresh state.
                // chkChildDevice's result alone decides success, and the saved child values are
                // only logged.
                DeviceStatusCheck chk = new DeviceStatusCheck(instId);
                bool stateCode = chk.chkChildDevice();
                for (int i = 0; i < chk.getSaveChildNum; i++)
                {

                    // Each child is shown with its saved instance ID, and with its status, problem
                    // and CR values as 8-digit hex, followed by its check result.
                    string msg = " [" + i + "] INST:" + chk.getSaveChildInst(i) + " ST:0x" + chk.getSaveChildSt(i).ToString("X8")
                        + " PROB:0x" + chk.getSaveChildProb(i).ToString("X8") + " CR:0x" + chk.getSaveChildCr(i).ToString("X8") + " CHK:" + chk.getSaveChildChk(i).ToString();                    Trace.WriteLine("TRACE: DeviceRestart::StateCheck()" + msg);
                    if (this.StateCheckMode && (null != this.StateListBox))
                    {
                        this.StateListBox.Items.Add(msg);
                    }

                }
                // Success breaks out before the pass is charged against the budget, so limit is
                // still positive and true is returned.
                if (stateCode)
                {
                    break;
                }
                int diff = slp.DifferGet();
                // A pass longer than sleep is charged its real length and gets no extra wait,
                // while a shorter pass is charged a full sleep and waits out the difference. With
                // limit 3000 and sleep 100, a 30 ms pass leaves 2900 and waits 70 ms, and a 250 ms
                // pass leaves 2750 and does not wait.
                if (sleep < diff)
                {
                    if (diff < limit)
                    {
                        limit -= diff;
                    }
                    else
                    {
                        limit = 0;
                    }
                }
                else
                {
                    if (sleep < limit)
                    {
                        limit -= sleep;
                    }
                    else
                    {
                        // The last pass is cut to what is left. With limit 50 and sleep 100, sleep
                        // becomes 50 and limit 0, so the loop ends after this wait.
                        sleep = limit;
                        limit = 0;
                    }
                    if (0 < (sleep - diff))
                    {
                        slp.Span = sleep - diff;
                        slp.SleepStart();
                    }
                }
            }//while 

            Trace.WriteLine("TRACE: DeviceRestart::StateCheck()=" + ((0 >= limit) ? "false" : "true"));
            // Returns true only when the loop broke on success. Running out of budget gives false,
            // and so does a limitMs of 0 or less, because the loop then never runs.
            if (0 < limit)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        //********************************************************************************

        //********************************************************************************
        /// <summary>
        /// デバイス状態チェック 成功はDisable
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <param name="limitMs">待ち時間</param>
        /// <param name="sleepMs">チェック間隔</param>
        /// <returns>true=Disable</returns>
        //********************************************************************************
        public bool StateCheckDisable(string instId, int limitMs, int sleepMs)
        {

            Trace.WriteLine("TRACE: DeviceRestart::StateCheckDisable() in");
            int limit = limitMs;
            int sleep = sleepMs;
            FormSleep slp = new FormSleep(sleep, 10);
            // Uses the same polling and budget accounting as StateCheck, but checks the device
            // itself through chkDevice and does not touch the list box.
            while (0 < limit)
            {
                slp.DifferSet();
                DeviceStatusCheck chk = new DeviceStatusCheck(instId);
                bool stateCode = chk.chkDevice();
                string msg = " INST:" + instId + " ST:0x" + chk.getSaveSt().ToString("X8")
                        + " PROB:0x" + chk.getSaveProb().ToString("X8") + " CR:0x" + chk.getSaveCr().ToString("X8") + " CHK:" + chk.getSaveChk().ToString();
                Trace.WriteLine("TRACE: DeviceRestart::StateCheckDisable()" + msg);

                // The chkDevice result is overwritten here. Disabled is taken to mean CR is 0 and
                // DN_HAS_PROBLEM is set in ST.
                stateCode = false;
                // The pass succeeds only when CR is 0x00000000 and the DN_HAS_PROBLEM bit is set
                // in ST. A nonzero CR or a clear bit keeps polling.
                if ((0 == chk.getSaveCr()) && (0 != (DeviceNodeStatus.DN_HAS_PROBLEM & chk.getSaveSt())))
                {
                    stateCode = true;
                }
                if (stateCode)
                {
                    break;
                }
                // Time is charged exactly as in StateCheck: a long pass is charged its real
                // length, and a short one is charged sleep and waits the rest.
                int diff = slp.DifferGet();
                if (sleep < diff)
                {
                    if (diff < limit)
                    {
                        limit -= diff;
                    }
                    else
                    {
                        limit = 0;
                    }
                }
                else
                {
                    if (sleep < limit)
                    {
                        limit -= sleep;
                    }
                    else
                    {
                        sleep = limit;
                        limit = 0;
                    }
                    if (0 < (sleep - diff))
                    {
                        slp.Span = sleep - diff;
                        slp.SleepStart();
                    }
                }
            }//while 

            Trace.WriteLine("TRACE: DeviceRestart::StateCheckDisable()=" + ((0 >= limit) ? "false" : "true"));
            // True means the disabled state was seen before the budget ran out.
            if (0 < limit)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        //********************************************************************************

        //********************************************************************************
        /// <summary>
        /// デバイス状態チェック 成功はenabled
        /// </summary>
        /// <param name="instId">デバイスインスタンスID</param>
        /// <param name="limitMs">待ち時間</param>
        /// <param name="sleepMs">チェック間隔</param>
        /// <returns>true=enabled</returns>
        //********************************************************************************
        public bool StateCheckEnable(string instId, int limitMs, int sleepMs)
        {

            Trace.WriteLine("TRACE: DeviceRestart::StateCheckEnable() in");
            int limit = limitMs;
            int sleep = sleepMs;
            FormSleep slp = new FormSleep(sleep, 10);
            // Same loop as StateCheckDisable, except that chkDevice's own result is the success
            // test, with no extra reading of CR or ST.
            while (0 < limit)
            {
                slp.DifferSet();
                DeviceStatusCheck chk = new DeviceStatusCheck(instId);
                bool stateCode = chk.chkDevice();
                string msg = " INST:" + instId + " ST:0x" + chk.getSaveSt().ToString("X8")
                        + " PROB:0x" + chk.getSaveProb().ToString("X8") + " CR:0x" + chk.getSaveCr().ToString("X8") + " CHK:" + chk.getSaveChk().ToString();
                Trace.WriteLine("TRACE: DeviceRestart::StateCheckEnable()" + msg);

                if (stateCode)
                {
                    break;
                }
                int diff = slp.DifferGet();
                if (sleep < diff)
                {
                    if (diff < limit)
                    {
                        limit -= diff;
                    }
                    else
                    {
                        limit = 0;
                    }
                }
                else
                {
                    if (sleep < limit)
                    {
                        limit -= sleep;
                    }
                    else
                    {
                        sleep = limit;
                        limit = 0;
                    }
                    if (0 < (sleep - diff))
                    {
                        slp.Span = sleep - diff;
                        slp.SleepStart();
                    }
                }
            }//while 
            Trace.WriteLine("TRACE: DeviceRestart::StateCheckEnable()=" + ((0 >= limit) ? "false" : "true"));
            // Every caller in this class drops this result, so a timeout shows up only in the
            // trace.
            if (0 < limit)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        //********************************************************************************

    }
}
