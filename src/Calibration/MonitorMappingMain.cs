/*
 * Runs the mapping of monitors to touch devices for calibration, through one CalibrationControl.
 * The constructor copies the display and monitor name lists and sets up every panel of the control
 * from application settings. It then gives each panel the monitor name whose display name matches
 * the panel's own. Entry passes the target device list to the control, and Start runs the mapping.
 * Update then rewrites each target's registry entries from the panels' touch lists, while
 * UpdateMonitorMapping refreshes stored mappings from the current panel names. Both update paths
 * notify every target's driver and show one warning box if any notification fails.
 */
using System.Windows.Forms;
using MultiMonitorControler;
using MultiMonitorControler.Control;
using Calibration.Control;
using Calibration.DriverCommunication;

namespace Calibration
{
    class MonitorMappingMain
    {
        /// <summary>
        /// Count of touch devices taken from TargetList. Both update methods index TargetList from
        /// 0 to TargetNum - 1, so TargetList must hold at least that many entries.
        /// </summary>
        public int TargetNum { get; set; }
        public string[] TargetList { get; set; }
        public int DisplayNum { get; set; }
        public string[] DisplayList { get; set; }
        public string[] MonitorList { get; set; }
        /// <summary>
        /// Created in the constructor. The cancel and retry properties and every public method go
        /// through it.
        /// </summary>
        CalibrationControl MappingCtl;

        /// <summary>
        /// Forwards to the control, so after Start it reports whatever flag the control set while
        /// the mapping ran.
        /// </summary>
        public bool UserCancel
        {
            get { return MappingCtl.UserCancel; }
            set { MappingCtl.UserCancel = value; }
        }

        public bool UserRetry
        {
            get { return MappingCtl.UserRetry; }
            set { MappingCtl.UserRetry = value; }
        }

        public void Close()
        {
            // Guarded so that Close does nothing when no control exists.
            if (MappingCtl != null)
            {
                MappingCtl.Close();
            }
        }

        public MonitorMappingMain
        (
            int _targetNum,
            string[] _targetList,
            int _displayNum,
            string[] _displayList,
            string[] _monitorList
        )
        {
            TargetNum = _targetNum;

            TargetList = _targetList;

            DisplayNum = _displayNum;

            // Each array has at least one slot. For example, DisplayNum 0 gives one-element arrays
            // holding null, and the copy loop below does not run. The caller's lists must hold at
            // least DisplayNum entries, or the copy throws.
            DisplayList = new string[(0 < DisplayNum) ? (DisplayNum) : (1)];
            MonitorList = new string[(0 < DisplayNum) ? (DisplayNum) : (1)];
            for (int i = 0; i < DisplayNum; i++)
            {
                DisplayList[i] = _displayList[i];
                MonitorList[i] = _monitorList[i];
            }

            System.Diagnostics.Trace.WriteLine("LOG: MonitorMappingMain() step1");

            for (int i = 0; i < DisplayNum; i++)
            {
                System.Diagnostics.Trace.WriteLine("LOG: _displayList[" + i.ToString() + "]=[" + _displayList[i] + "]");
            }
            for (int i = 0; i < DisplayNum; i++)
            {
                System.Diagnostics.Trace.WriteLine("LOG: DisplayList[" + i.ToString() + "]=[" + DisplayList[i] + "]");
            }
            for (int i = 0; i < DisplayNum; i++)
            {
                System.Diagnostics.Trace.WriteLine("LOG: _monitorList[" + i.ToString() + "]=[" + _monitorList[i] + "]");
            }
            for (int i = 0; i < DisplayNum; i++)
            {
                System.Diagnostics.Trace.WriteLine("LOG: MonitorList[" + i.ToString() + "]=[" + MonitorList[i] + "]");
            }

            // Must come before the next two lines, because the UserCancel and UserRetry setters
            // write through MappingCtl.
            MappingCtl = new CalibrationControl();
            UserCancel = false;
            UserRetry = false;

            // Raw size, mark point and mouse size come from saved settings and are applied the
            // same way to every panel.
            int RawW = MultiMonitorControler.Properties.Settings.Default.CabRawW;
            int RawH = MultiMonitorControler.Properties.Settings.Default.CabRawH;
            int MarkX = MultiMonitorControler.Properties.Settings.Default.CabMarkX;
            int MarkY = MultiMonitorControler.Properties.Settings.Default.CabMarkY;
            int MouseW = MultiMonitorControler.Properties.Settings.Default.CabMouseW;
            int MouseH = MultiMonitorControler.Properties.Settings.Default.CabMouseH;
            int AreaX = 0;
            int AreaY = 0;
            int AreaW = 0;
            int AreaH = 0;
            // The control supplies the area limit, which then becomes the mouse area of each
            // panel.
            MappingCtl.GetAreaLimit(ref AreaX, ref AreaY, ref AreaW, ref AreaH);
            for (int i = 0; i < MappingCtl.PanelCnt; i++)
            {
                MappingCtl.SetRawMaxWH(i, RawW, RawH);
                MappingCtl.SetRawPointXY(i, MarkX, MarkY);
                MappingCtl.SetMouseMaxWH(i, MouseW, MouseH);
                MappingCtl.SetMouseAreaXYWH(i, AreaX, AreaY, AreaW, AreaH);
            }

            for (int i = 0; i < MappingCtl.PanelCnt; i++)
            {
                // Cleared first, so a panel whose display name matches no entry ends with an empty
                // monitor name. Both update methods later read these names.
                MappingCtl.SetMonitorDevName(i, "");

                string devname = MappingCtl.GetDisplayDevName(i);
                for (int j = 0; j < DisplayNum; j++)
                {
                    // Only the first matching display entry is used; later duplicates in
                    // DisplayList are ignored.
                    if (Misc.CompareStringToUpper(devname, DisplayList[j]))
                    {
                        MappingCtl.SetMonitorDevName(i, MonitorList[j]);
                        break;
                    }
                }

            }

            System.Diagnostics.Trace.WriteLine("LOG: CabInfoInit() step3");

            for (int i = 0; i < MappingCtl.PanelCnt; i++)
            {
                System.Diagnostics.Trace.WriteLine("LOG: GetDisplayDevName(" + i.ToString() + ")=[" + MappingCtl.GetDisplayDevName(i) + "]");
            }
            for (int i = 0; i < MappingCtl.PanelCnt; i++)
            {
                System.Diagnostics.Trace.WriteLine("LOG: GetMonitorDevName(" + i.ToString() + ")=[" + MappingCtl.GetMonitorDevName(i) + "]");
            }
        }

        public bool Entry()
        {
            bool rc = false;
            try
            {
                // Any exception from the control is turned into a false result.
                rc = MappingCtl.MappingEntry(TargetNum, TargetList);
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: MonitorMappingMain::Entry()");
                rc = false;
            }
            return rc;
        }

        public bool Start()
        {
            bool rc = false;
            try
            {
                // Reset before the run, so a cancel or retry left over from an earlier run does
                // not affect this result.
                UserCancel = false;
                UserRetry = false;
                rc = MappingCtl.MappingStart();
                // A true result means the mapping finished. Otherwise the control's UserCancel
                // flag only selects which trace line is written; the return value is false in both
                // cases.
                if (true == rc)
                {
                    System.Diagnostics.Trace.WriteLine("TRACE: MonitorMappingMain::Start() OK");
                }
                else if (true == MappingCtl.UserCancel)
                {
                    System.Diagnostics.Trace.WriteLine("TRACE: MonitorMappingMain::Start() Cancel");
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("TRACE: MonitorMappingMain::Start() Cancel (other)");
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: MonitorMappingMain::Start()");
                rc = false;
            }
            return rc;
        }

        public bool Update()
        {
            bool rc = false;
            bool bResult = true;
            try
            {
                System.Diagnostics.Trace.WriteLine("TRACE: MonitorMappingMain::Update()");

                for (int i = 0; i < TargetNum; i++)
                {
                    System.Diagnostics.Trace.WriteLine("TRACE: TargetList[" + i.ToString() + "] = " + TargetList[i]);

                    MultiMonitorControler.RegstryAccess.DriverRegAccessParts regtouch
                        = new MultiMonitorControler.RegstryAccess.DriverRegAccessParts(TargetList[i], "");

                    // Both entries are deleted first, so a target that no panel marks ends with no
                    // stored symbol or mapping.
                    regtouch.DeleteRegEntry("MonitorSymbol");
                    regtouch.DeleteRegEntry("MonitorMapping");

                    // Panels are scanned from last to first, so the highest-indexed panel that
                    // marks this target wins. Example: with 3 panels where panels 0 and 2 both
                    // hold 1 at index i, panel 2's monitor is stored.
                    for (int j = MappingCtl.PanelCnt - 1; 0 <= j; j--)
                    {
                        // The touch list is indexed by target position. The trace loop below reads
                        // TargetNum entries from it, so each list must be at least that long.
                        int[] TargetStatusArray = MappingCtl.GetMappingTouchList(j);

                        for (int k = 0; k < TargetNum; k++)
                        {
                            System.Diagnostics.Trace.WriteLine("TRACE: Panel[" + j.ToString() + "] TouchList[" + k.ToString() + "] = " + TargetStatusArray[k].ToString());
                        }

                        if (1 == TargetStatusArray[i])
                        {
                            System.Diagnostics.Trace.WriteLine("TRACE: Panel[" + j.ToString() + "] MonDev=[" + MappingCtl.GetMonitorDevName(j) + "]");

                            regtouch.MonitorSymbolEntry
                                = MappingCtl.GetMonitorDevName(j);
                            regtouch.MonitorMappingEntry
                                = MappingCtl.GetMonitorMapping(j);
                            break;
                        }
                    }

                    // The driver is notified whether or not a mapping was written for this target.
                    // Finish is called only after Start succeeds.
                    TouchDevice drv = new TouchDevice(TargetList[i]);
                    if (true == drv.Start())
                    {
                        if (false == drv.SendMonitorMappingChanged())
                        {
                            // A failure is recorded but does not stop the loop, so the remaining
                            // targets are still updated and notified.
                            bResult = false;
                        }
                        drv.Finish();
                    }
                    else
                    {
                        bResult = false;
                    }

                }

                // True only when every target's driver was started and accepted the notification.
                rc = bResult;
                if (false == bResult)
                {
                    MessageBox.Show(
                        MultiMonitorControler.Properties.Resources.SettingSaveFaild,
                        MultiMonitorControler.Properties.Resources.TITLE_SettingChanged,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: MonitorMappingMain::Update()");
                rc = false;
            }
            return rc;
        }

        /// <summary>
        /// マルチモニタマッピング情報をTouchDeviceに送信する。
        /// </summary>
        /// <returns>bool</returns>
        public bool UpdateMonitorMapping()
        {
            // Here rc becomes true only when at least one device's stored mapping was rewritten. A
            // failed notification does not reset it; it only leads to the warning box.
            bool rc = false;
            bool bResult = true;
            try
            {

                System.Diagnostics.Trace.WriteLine("TRACE: MonitorMappingMain::UpdateMonitorMapping()");

                for (int i = 0; i < TargetNum; i++)
                {
                    /// レジストリから登録情報、高さ幅情報を取得
                    MultiMonitorControler.RegstryAccess.DriverRegAccessParts regtouch
                        = new MultiMonitorControler.RegstryAccess.DriverRegAccessParts(TargetList[i], "");

                        // The symbol saved earlier by Update is compared with each panel's current
                        // monitor name, and the first panel that matches supplies the mapping.
                        string devname = regtouch.MonitorSymbolEntry;
                        string MatchedMonitor = "";
                        // This placeholder is only read when a panel matched, and in that case it
                        // has been replaced by that panel's mapping.
                        ushort[] valueArr = new ushort[1];
                        for (int j = 0; j < MappingCtl.PanelCnt; j++)
                        {
                            string wkDevSymbol = MappingCtl.GetMonitorDevName(j);
                            // 登録しているレジストリデータと取得モニター情報を比較し一致すれば、更新
                            if (Misc.CompareStringToUpper(devname, wkDevSymbol))
                            {
                                MatchedMonitor = MappingCtl.GetMonitorDevName(j);
                                valueArr = MappingCtl.GetMonitorMapping(j);                              
                                break;
                            }
                        }

                        // An empty MatchedMonitor means no panel reports the stored monitor. The
                        // same happens when a panel's empty name matched an empty stored symbol.
                        // Either way the device's entries are deleted.
                        if (0 < MatchedMonitor.Length)
                        {
                            // レジストリ上に保存されたデータと比較
                            if (regtouch.MonitorMappingCompare(valueArr))
                            {
                                System.Diagnostics.Trace.WriteLine("TRACE:  TargetList[" + i.ToString() + "] = " + TargetList[i] + " NOT UPDATE");
                                // Skips the driver notification below, so a device whose stored
                                // mapping is unchanged is not notified.
                                continue;
                            }

                            regtouch.MonitorMappingEntry = valueArr;
                            rc = true;
                            System.Diagnostics.Trace.WriteLine("TRACE:  TargetList[" + i.ToString() + "] = " + TargetList[i] + " UPDATE");
                        }
                        else
                        {

                            regtouch.DeleteRegEntry("MonitorSymbol");
                            regtouch.DeleteRegEntry("MonitorMapping");
                            System.Diagnostics.Trace.WriteLine("TRACE:  TargetList[" + i.ToString() + "] = " + TargetList[i] + " DELETE");
                        }

                    /// タッチデバイスに取得情報を送信する
                    TouchDevice drv = new TouchDevice(TargetList[i]);
                    // Reached after a rewrite and after a deletion, so the driver is told in both
                    // cases.
                    if (true == drv.Start())
                    {
                        if (false == drv.SendMonitorMappingChanged())
                        {
                            bResult = false;
                        }
                        drv.Finish();
                    }
                    else
                    {
                        bResult = false;
                    }

                }

                // One warning box covers all the failed devices, shown only after every target has
                // been processed.
                if (false == bResult)
                {
                    MessageBox.Show(
                        MultiMonitorControler.Properties.Resources.SettingSaveFaild,
                        MultiMonitorControler.Properties.Resources.TITLE_SettingChanged,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: MonitorMappingMain::UpdateMonitorMapping()");
                // An exception returns false even if some devices were already rewritten before it
                // was thrown.
                rc = false;
            }
            return rc;
        }
    }
}
