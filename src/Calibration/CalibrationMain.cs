/*
 * Runs one touch-panel calibration session for a single driver registry key. The constructor reads
 * the driver's stored rotation, maps it to a monitor orientation, and loads every panel of a
 * CalibrationControl with sizes taken from the application settings. The caller runs Entry first,
 * which shows the calibration screen and snapshots the driver's registry values into the Save*
 * properties. Start then calibrates and Confirm checks the result; ConfirmEntry and Reset are
 * separate entry points. Before calibrating, adjustment is switched off, and in mouse point mode
 * inversion and rotation are zeroed too. On success the snapshot is written back, CabUpdate runs
 * and adjustment is turned on; on cancel the snapshot and its adjustment state are restored, with
 * each device change using its own TouchDevice.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using MultiMonitorControler;
using MultiMonitorControler.RegstryAccess;
using Calibration.DriverCommunication;
using Calibration.Control;

namespace Calibration
{
    class CalibrationMain
    {
        /*** CabControl ***/
        private CalibrationControl CabCtl;

        // デストラクタぽい
        public void Close()
        {
            // CabCtl stays null if the constructor threw before creating it, because the
            // constructor's catch swallows the exception; this check keeps Close callable in that
            // case.
            if (CabCtl != null)
            {
                CabCtl.Close();
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_regKey"></param>
        /// <param name="_mouseInputMode"></param>
        /// <param name="_displayDevName"></param>
        /// <param name="_displayOrientation"></param>
        public CalibrationMain(string _regKey, bool _mouseInputMode,
                               string _displayDevName, int _displayOrientation)
        {

            // Any exception from here on is only traced, and the object is still returned,
            // possibly without CabCtl or with its panels only partly set up.
            try
            {
                this.regKey           = _regKey;
                this.mouseInputMode   = _mouseInputMode;
                this.displayDevName   = _displayDevName;
                this.orientationMonitor = _displayOrientation;

                /* NOTE: キャリブレーションはデバイスが回転している状態で視線とタッチパネルの位置を合わせるモードなので、
                 * 画面の回転モードドライバと適合する必要がある。
                 */
                /*** 回転モード変換 ***/
                this.orientationDriver  = GetRegSettingRotationToOrientation(_regKey);
                // MonitorRotationRefMode 1 applies only in mouse input mode, and there every case
                // yields the driver orientation (driver 1 gives 1, driver 3 gives 3, driver 0
                // gives 0), so the passed display orientation is replaced. Any mode other than 1
                // or 2 keeps _displayOrientation unchanged.
                if (1 == MultiMonitorControler.Properties.Settings.Default.MonitorRotationRefMode)
                {
                    if (mouseInputMode)
                    {
                        switch (this.orientationDriver)
                        {
                            case 1: this.orientationMonitor = 1; break;
                            case 2: this.orientationMonitor = this.orientationDriver; break;
                            case 3: this.orientationMonitor = 3; break;
                            default:this.orientationMonitor = this.orientationDriver; break;
                        }
                        Trace.WriteLine("TRACE: CalibrationMain() DriverOrientation=" + orientationDriver.ToString());
                        Trace.WriteLine("TRACE: CalibrationMain() MonitorOrientation OLD=" + _displayOrientation.ToString()
                            + " NEW=" + orientationMonitor.ToString());
                    }
                }
                else if (2 == MultiMonitorControler.Properties.Settings.Default.MonitorRotationRefMode)
                {
                    // Mode 2 maps the passed display orientation: 1 becomes 3 and 3 becomes 1,
                    // while 2, 0 or any other value is replaced by the driver orientation read
                    // from the registry.
                    switch (this.orientationMonitor)
                    {
                        case 1: this.orientationMonitor = 3; break;
                        case 2: this.orientationMonitor = this.orientationDriver; break;
                        case 3: this.orientationMonitor = 1; break;
                        default:this.orientationMonitor = this.orientationDriver; break;
                    }
                    Trace.WriteLine("TRACE: CalibrationMain() DriverOrientation=" + orientationDriver.ToString());
                    Trace.WriteLine("TRACE: CalibrationMain() MonitorOrientation XP=" + _displayOrientation.ToString()
                                  + " Win7=" + orientationMonitor.ToString());
                }
                /*** タッチデバイスの取得 ***/
                TouchDevice touchDevice = new TouchDevice(regKey, mouseInputMode);
                // The symbol comes from a TouchDevice opened with the real mouseInputMode, unlike
                // the device helpers below, which pass false; it is later handed to CabStart and
                // CabConfirmEntry.
                this.CurTouchDeviceSymbol = touchDevice.rawInputDeviceSymbol;
                this.CabCtl = new CalibrationControl();
                // UserCancel and UserRetry have no field of their own and forward to CabCtl, so
                // they can only be set after CabCtl exists; setting them earlier would throw into
                // the catch.
                this.UserCancel = false;
                this.UserRetry = false;

                /*** Set CabCtl Initial Value ***/
                int wRawW = MultiMonitorControler.Properties.Settings.Default.CabRawW;
                int wRawH = MultiMonitorControler.Properties.Settings.Default.CabRawH;
                int wMarkX = MultiMonitorControler.Properties.Settings.Default.CabMarkX;
                int wMarkY = MultiMonitorControler.Properties.Settings.Default.CabMarkY;
                int wMouseW = MultiMonitorControler.Properties.Settings.Default.CabMouseW;
                int wMouseH = MultiMonitorControler.Properties.Settings.Default.CabMouseH;
                int wAreaX=0,wAreaY=0,wAreaW=0,wAreaH=0;

                // The mouse area is read once from CabCtl, and then every panel index from 0 to
                // PanelCnt - 1 gets the same raw size, mark point, mouse size, area and both
                // orientations.
                CabCtl.GetAreaLimit(ref wAreaX, ref wAreaY, ref wAreaW, ref wAreaH);
                for (int i = 0; i < CabCtl.PanelCnt; i++)
                {
                    CabCtl.SetRawMaxWH(i, wRawW, wRawH);
                    CabCtl.SetRawPointXY(i, wMarkX, wMarkY);
                    CabCtl.SetMouseMaxWH(i, wMouseW, wMouseH);
                    CabCtl.SetMouseAreaXYWH(i, wAreaX, wAreaY, wAreaW, wAreaH);
                    CabCtl.SetOrientationMonitor(i, orientationMonitor);
                    CabCtl.SetOrientationDriver(i, orientationDriver);
                }

                // The mark offset and cross offset are fixed at 0; only the mark line width comes
                // from the settings.
                CabCtl.MarkOffset = 0.0f;
                CabCtl.MarkLineWidth = MultiMonitorControler.Properties.Settings.Default.CabMarkLineWidth;
                CabCtl.MarkLineCrossOffset = 0.0f;
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::CalibrationMain()");
            }
        }

        /// <summary>
        /// regKey selects the driver registry entry for every DriverRegAccessParts and TouchDevice
        /// created in this class.
        /// </summary>
        public string regKey
        {
            get;
            set;
        }
        public bool mouseInputMode
        {
            get;
            set;
        }
        public string displayDevName
        {
            get;
            set;
        }
        /// <summary>
        /// orientationMonitor holds the value after the constructor's mapping, not necessarily the
        /// passed display orientation. orientationDriver is the registry rotation divided by 90.
        /// </summary>
        public int orientationMonitor
        {
            get;
            set;
        }
        public int orientationDriver
        {
            get;
            set;
        }
        /// <summary>
        /// Both getters read the panel currently selected by CabCtl.PanelNo rather than a fixed
        /// index.
        /// </summary>
        public UInt16[] getCorrection
        {
            get
            {
                return CabCtl.GetCorrection(CabCtl.PanelNo);
            }
        }
        public UInt16[] getIdeal
        {
            get
            {
                return CabCtl.GetIdeal(CabCtl.PanelNo);
            }
        }
        /// <summary>
        /// The flag lives in CabCtl, so Start and Confirm see whatever the calibration screen set
        /// during CabStart or CabConfirm.
        /// </summary>
        public bool UserCancel
        {
            get
            {
                return CabCtl.UserCancel;
            }
            set
            {
                CabCtl.UserCancel = value;
            }
        }
        public bool UserRetry
        {
            get
            {
                return CabCtl.UserRetry;
            }
            set
            {
                CabCtl.UserRetry = value;
            }
        }

        private string CurTouchDeviceSymbol
        {
            get;
            set;
        }
        /// <summary>
        /// SaveInvertedXEntry through SaveCorrectionOriginalEntry hold the snapshot that RegLoad
        /// takes of the driver registry. RegSave writes the snapshot back, and the cancel and
        /// update paths use it to restore the device.
        /// </summary>
        private int SaveInvertedXEntry
        {
            get;
            set;
        }
        private int SaveInvertedYEntry
        {
            get;
            set;
        }
        private int SaveRotationEntry
        {
            get;
            set;
        }
        private int SaveAdjustmentEntry
        {
            get;
            set;
        }
        private UInt16[] SaveCorrectionEntry
        {
            get;
            set;
        }
        private UInt16[] SaveIdealEntry
        {
            get;
            set;
        }
        private UInt16[] SaveCorrectionOriginalEntry
        {
            get;
            set;
        }

        /// <summary>
        /// キャリブレーション設定で使う情報
        /// </summary>
        /// <returns></returns>
        public Boolean Entry()
        {
            Boolean rc = false;

            try
            {
                /*** キャリブレーション画面表示、ユーザ情報読込み ***/
                rc = CabCtl.CabEntry(mouseInputMode);
                // The registry snapshot is taken only when CabEntry succeeds; if CabEntry fails,
                // the Save* values keep whatever they held before.
                if (rc)
                {
                    /*** デバイス初期情報の取得 ***/
                    CabRegDevCtlInit();
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::Entry()");
                rc = false;
            }
            return rc;
        }

        /// <summary>
        /// キャリブレーション実行
        /// </summary>
        /// <param name="_tryCnt"></param>
        /// <returns></returns>
        public bool Start(Int32 _tryCnt)
        {
            bool rc = false;

            // Entry must have succeeded first, because both outcome paths below write back the
            // snapshot that Entry loaded. Adjustment is disabled before CabStart runs, and
            // re-enabled or restored only after CabStart returns.
            try
            {
                // The flags are cleared on every run so that a cancel or retry left over from an
                // earlier Start or Confirm is not read as this run's outcome.
                UserCancel = false;
                UserRetry = false;

                /*** デバイス制御初期化 ***/
                CabRegDevCtlStart();

                /*** キャリブレーション実行 ***/
                rc = CabCtl.CabStart(displayDevName, regKey, CurTouchDeviceSymbol);

                if (rc)
                {
                    /*** デバイス制御反映 ***/
                    CabRegDevCtlUpdate();
                }
                else
                {
                    // A user cancel and any other failure lead to the same restore of the
                    // snapshot; only the trace text differs.
                    if (CabCtl.UserCancel)
                    {
                        Trace.WriteLine("TRACE: CalibrationMain::Start() Cancel");

                        /*** デバイス制御復元 ***/
                        CabRegDevCtlCancel();
                    }
                    else
                    {
                        Trace.WriteLine("TRACE: CalibrationMain::Start() Cancel (other)");

                        /*** デバイス制御復元 ***/
                        CabRegDevCtlCancel();
                    }
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::Start()");
                rc = false;
            }
            return rc;
        }

        /// <summary>
        /// キャリブレーションの結果を確認する
        /// </summary>
        /// <param name="_tryCnt"></param>
        /// <returns></returns>
        public Boolean Confirm(Int32 _tryCnt)
        {
            bool rc = false;

            try
            {
                // Confirm passes true to CabConfirm, whereas ConfirmEntry passes false.
                rc = CabCtl.CabConfirm(true);

                if (!rc)
                {
                    // Cancel and other failures restore the snapshot. A retry restores nothing and
                    // leaves the values written by the preceding Start in place, so Start can be
                    // called again.
                    if (CabCtl.UserCancel)
                    {
                        Trace.WriteLine("TRACE: CalibrationMain::Confirm() Cancel");

                        /*** デバイス制御復元 ***/
                        CabRegDevCtlCancel();
                    }
                    else if (CabCtl.UserRetry)
                    {
                        Trace.WriteLine("TRACE: CalibrationMain::Confirm() Retry");
                    }
                    else
                    {
                        Trace.WriteLine("TRACE: CalibrationMain::Confirm() Cancel (other)");

                        /*** デバイス制御復元 ***/
                        CabRegDevCtlCancel();
                    }
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::Confirm()");
                rc = false;
            }
            return rc;
        }

        /// <summary>
        /// Nothing happens unless Entry succeeds. The snapshot is reloaded before
        /// RegAdjustmentEntryOn, so SaveAdjustmentEntry still holds the state from before the
        /// confirmation. Example: a stored AdjustmentEntry of 0 is turned on for the confirmation
        /// screen and switched off again afterwards, while a stored 1 is left on.
        /// </summary>
        public void ConfirmEntry()
        {
            if (Entry())
            {
                RegLoad();
                this.CabCtl.CabConfirmEntry(displayDevName, regKey, CurTouchDeviceSymbol);

                RegAdjustmentEntryOn();
                // The registry and the device are switched separately. Only a device failure shows
                // the message box, because RegAdjustmentEntryOnOff traces and swallows its own
                // errors.
                if (!DevAdjustmentEntryOn())
                {
                    MessageBox.Show(MultiMonitorControler.Properties.Resources.SettingSaveFaild, MultiMonitorControler.Properties.Resources.TITLE_SettingChanged,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                this.CabCtl.CabConfirm(false);

                if (SaveAdjustmentEntry == 0)
                {
                    RegAdjustmentEntryOff();
                    if (!DevAdjustmentEntryOff())
                    {
                        MessageBox.Show(MultiMonitorControler.Properties.Resources.SettingSaveFaild, MultiMonitorControler.Properties.Resources.TITLE_SettingChanged,
                                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
        }
        /// <summary>
        /// Resetキーで初期化する
        /// </summary>
        /// <returns></returns>
        public Boolean Reset()
        {
            // Clears the calibration from the driver registry: AdjustmentEntry is set to 0 and the
            // Correction and Ideal entries are deleted, then adjustment is switched off on the
            // device. The Save* snapshot is not touched.
            Boolean rc = false;

            try
            {
                DriverRegAccessParts drv = new DriverRegAccessParts(regKey, "");
                drv.AdjustmentEntry = 0;
                drv.DeleteRegEntry("Correction");
                drv.DeleteRegEntry("Ideal");
                /* 原点補正テスト  レジストリ削除処理 */
                if (0 != MultiMonitorControler.Properties.Settings.Default.TestCorrectionRotationMode)
                {
                    Trace.WriteLine("TRACE: CalibrationMain::Reset() TestCorrectionRotationMode=" + MultiMonitorControler.Properties.Settings.Default.TestCorrectionRotationMode);

                    // CorrectionOriginal is deleted only when the correction test mode setting is
                    // non-zero, matching when RegLoad and RegSave handle it.
                    drv.DeleteRegEntry("CorrectionOriginal");
                }

                // The return value reflects only the device step, or false if anything above
                // threw.
                rc = DevAdjustmentEntryOff();
                if (!rc)
                {
                    MessageBox.Show(MultiMonitorControler.Properties.Resources.SettingSaveFaild, MultiMonitorControler.Properties.Resources.TITLE_SettingChanged,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::Reset()");
                rc = false;
            }
            return rc;
        }

        private void CabRegDevCtlInit()
        {
            Trace.WriteLine("TRACE: CalibrationMain::CabRegDevCtlInit()");

            try
            {
                // Only loads the snapshot. Its errors are traced inside RegLoad and do not change
                // Entry's result.
                RegLoad();
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::CabRegDevCtlInit()");
            }
        }
        /// <summary>
        /// キャリブレーション開始前
        /// </summary>
        private void CabRegDevCtlStart()
        {
            // rc starts true and each step can only turn it false through "call ? rc : false".
            // Every step therefore still runs after an earlier failure, and a single message box
            // covers them all.
            Boolean rc = true;

            Trace.WriteLine("TRACE: CalibrationMain::CabRegDevCtlStart()");

            try
            {
                DriverRegAccessParts drv = new DriverRegAccessParts(regKey, "");
                // The registry adjustment is cleared every time. Inversion and rotation are zeroed
                // in both registry and device only in mouse input mode with MousePointMode 1.
                // CabRegDevCtlUpdate or CabRegDevCtlCancel later restores them from the snapshot.
                drv.AdjustmentEntry = 0;

                /* マウスポインタモード */
                if (mouseInputMode && MultiMonitorControler.Properties.Settings.Default.MousePointMode == 1)
                {
                    Trace.WriteLine("TRACE: CalibrationMain::CabRegDevCtlStart() MousePointMode");

                    /* 固定リバース無効 */
                    drv.InvertedXEntry = 0;
                    drv.InvertedYEntry = 0;
                    drv.RotationEntry = 0;
                    rc = DevInvertedXYEntry(0, 0)? rc : false;
                    rc = DevRotationEntryChange(0) ? rc : false;
                }
                rc = DevAdjustmentEntryOff()? rc : false;
                if (!rc)
                {
                    MessageBox.Show(MultiMonitorControler.Properties.Resources.SettingSaveFaild, MultiMonitorControler.Properties.Resources.TITLE_SettingChanged,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::CabRegDevCtlStart()");
            }
        }
        /// <summary>
        /// キャリブレーション終了後
        /// </summary>
        private void CabRegDevCtlUpdate()
        {
            Boolean rc = true;

            Trace.WriteLine("TRACE: CalibrationMain::CabRegDevCtlUpdate()");

            try
            {
                // RegSave first writes the whole snapshot back, undoing the zeroing done by
                // CabRegDevCtlStart, and only then does CabCtl.CabUpdate run.
                RegSave();
                CabCtl.CabUpdate();

                /* マウスポインタモード */
                if (mouseInputMode && MultiMonitorControler.Properties.Settings.Default.MousePointMode == 1)
                {
                    // In mouse point mode the device is sent the saved inversion and rotation
                    // again; the registry already holds them from RegSave.
                    Trace.WriteLine("TRACE: CalibrationMain::CabRegDevCtlUpdate() MousePointMode");

                    /* 固定値復帰 */
                    rc = DevInvertedXYEntry(SaveInvertedXEntry, SaveInvertedYEntry)? rc : false;
                    rc = DevRotationEntryChange(SaveRotationEntry) ? rc : false;
                }
                // On success, adjustment is forced on in both registry and device, whatever the
                // snapshot held.
                RegAdjustmentEntryOn();
                rc = DevAdjustmentEntryOn()? rc : false;
                if (!rc)
                {
                    MessageBox.Show(MultiMonitorControler.Properties.Resources.SettingSaveFaild, MultiMonitorControler.Properties.Resources.TITLE_SettingChanged,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::CabRegDevCtlUpdate()");
            }
        }

        /// <summary>
        /// 動作が不正の場合はキャンセル後に前回の登録内容を反映
        /// </summary>
        private void CabRegDevCtlCancel()
        {
            Boolean rc = true;

            Trace.WriteLine("TRACE: CalibrationMain::CabRegDevCtlCancel()");

            try
            {
                // Cancel also writes the snapshot back, but it skips CabUpdate and leaves the
                // registry adjustment as RegSave wrote it.
                RegSave();

                /* マウスポインタモード */
                if (mouseInputMode && MultiMonitorControler.Properties.Settings.Default.MousePointMode == 1)
                {
                    Trace.WriteLine("TRACE: CalibrationMain::CabRegDevCtlCancel() MousePointMode");

                    rc = DevInvertedXYEntry(SaveInvertedXEntry, SaveInvertedYEntry) ? rc : false;
                    rc = DevRotationEntryChange(SaveRotationEntry) ? rc : false;
                }
                // The device adjustment follows the snapshot: 1 turns it on, and 0 turns it off.
                // Any other stored value was already normalized to 0 by RegLoad.
                rc = DevAdjustmentEntryOnOff((1==SaveAdjustmentEntry)?true:false)? rc : false;
                if (!rc)
                {
                    MessageBox.Show(MultiMonitorControler.Properties.Resources.SettingSaveFaild, MultiMonitorControler.Properties.Resources.TITLE_SettingChanged,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::CabRegDevCtlCancel()");
            }
        }

        /// <summary>
        /// レジストリの回転角度からドライバー側の回転モードを返す
        /// </summary>
        /// <param name="regKey"></param>
        /// <returns></returns>
        private Int32 GetRegSettingRotationToOrientation(String regKey)
        {

            Trace.WriteLine("TRACE: CalibrationMain::GetRegSettingRotationToOrientation() regKey=" + regKey);

            Int32 rc = 0;

            try
            {
                DriverRegAccessParts drv = new DriverRegAccessParts(regKey, "");
                Int32 wRotation = drv.RotationEntry;

                // Converts degrees to quarter turns by integer division: 0→0, 90→1, 180→2, 270→3
                // and 45→0. Negative values give 0, and a read failure also leaves 0.
                rc = (0 > wRotation) ? 0 : wRotation / 90;

                Trace.WriteLine("TRACE: CalibrationMain::GetRegSettingRotationToOrientation() orientation=" + rc);
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::GetRegSettingRotationToOrientation()");
            }

            return rc;
        }

        /// <summary>
        /// レジストリのAdjustmentEntryの切替
        /// </summary>
        private void RegAdjustmentEntryOn()
        {
            RegAdjustmentEntryOnOff(true);
        }
        private void RegAdjustmentEntryOff()
        {
            RegAdjustmentEntryOnOff(false);
        }
        /// <summary>
        /// Writes only the registry value; the device is switched separately by
        /// DevAdjustmentEntryOnOff, and failures here are traced, not reported.
        /// </summary>
        private void RegAdjustmentEntryOnOff(Boolean onoff)
        {
            Trace.WriteLine("TRACE: CalibrationMain::RegAdjustmentEntryOnOff() onoff=" + onoff);

            try
            {
                DriverRegAccessParts drv = new DriverRegAccessParts(regKey, "");
                drv.AdjustmentEntry = (onoff) ? 1 : 0;
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::RegAdjustmentEntryOnOff()");
            }
        }

        /// <summary>
        /// 現在値のロード
        /// </summary>
        private void RegLoad()
        {
            Trace.WriteLine("TRACE: CalibrationMain::RegLoad()");

            try
            {
                DriverRegAccessParts drv = new DriverRegAccessParts(regKey, "");

                SaveInvertedXEntry = (drv.InvertedXEntry);
                SaveInvertedYEntry = (drv.InvertedYEntry);
                SaveRotationEntry = (drv.RotationEntry);
                SaveAdjustmentEntry = (drv.AdjustmentEntry);
                SaveCorrectionEntry = (drv.CorrectionEntry);
                SaveIdealEntry = (drv.IdealEntry);

                // Inversion and adjustment flags keep only 1; anything else, such as 2 or -1,
                // becomes 0. A negative rotation becomes 0. Missing Correction or Ideal arrays
                // become eight zeroed values, which keeps the [0] traces here and in RegSave from
                // failing.
                SaveInvertedXEntry = (1 == SaveInvertedXEntry) ? SaveInvertedXEntry : 0;
                SaveInvertedYEntry = (1 == SaveInvertedYEntry) ? SaveInvertedYEntry : 0;
                SaveRotationEntry = (0 <= SaveRotationEntry) ? SaveRotationEntry : 0;
                SaveAdjustmentEntry = (1 == SaveAdjustmentEntry) ? SaveAdjustmentEntry : 0;
                SaveCorrectionEntry = (null != SaveCorrectionEntry) ? SaveCorrectionEntry : new UInt16[8];
                SaveIdealEntry = (null != SaveIdealEntry) ? SaveIdealEntry : new UInt16[8];

                /* 原点補正テスト  レジストリ読取処理 */
                if (0 != MultiMonitorControler.Properties.Settings.Default.TestCorrectionRotationMode)
                {
                    Trace.WriteLine("TRACE: CalibrationMain::RegLoad() TestCorrectionRotationMode=" + MultiMonitorControler.Properties.Settings.Default.TestCorrectionRotationMode);

                    SaveCorrectionOriginalEntry = (drv.CorrectionOriginalEntry);
                    SaveCorrectionOriginalEntry = (null != SaveCorrectionOriginalEntry) ? SaveCorrectionOriginalEntry : new UInt16[8];
                }



                Trace.WriteLine("TRACE: CalibrationMain::RegLoad() SaveInvertedXEntry=" + SaveInvertedXEntry);
                Trace.WriteLine("TRACE: CalibrationMain::RegLoad() SaveInvertedYEntry=" + SaveInvertedYEntry);
                Trace.WriteLine("TRACE: CalibrationMain::RegLoad() SaveRotationEntry=" + SaveRotationEntry);
                Trace.WriteLine("TRACE: CalibrationMain::RegLoad() SaveAdjustmentEntry=" + SaveAdjustmentEntry);
                Trace.WriteLine("TRACE: CalibrationMain::RegLoad() SaveCorrectionEntry[0]=0x" + SaveCorrectionEntry[0].ToString("X2"));
                Trace.WriteLine("TRACE: CalibrationMain::RegLoad() SaveIdealEntry[0]=0x" + SaveIdealEntry[0].ToString("X2"));
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::RegLoad()");
            }
        }
        /// <summary>
        /// 最後に設定された値の再設定
        /// </summary>
        private void RegSave()
        {
            Trace.WriteLine("TRACE: CalibrationMain::RegSave()");

            try
            {
                // If no snapshot has been loaded, the array traces throw, and the catch skips
                // every registry write below.
                Trace.WriteLine("TRACE: CalibrationMain::RegSave() SaveInvertedXEntry=" + SaveInvertedXEntry);
                Trace.WriteLine("TRACE: CalibrationMain::RegSave() SaveInvertedYEntry=" + SaveInvertedYEntry);
                Trace.WriteLine("TRACE: CalibrationMain::RegSave() SaveRotationEntry=" + SaveRotationEntry);
                Trace.WriteLine("TRACE: CalibrationMain::RegSave() SaveAdjustmentEntry=" + SaveAdjustmentEntry);
                Trace.WriteLine("TRACE: CalibrationMain::RegSave() SaveCorrectionEntry[0]=0x" + SaveCorrectionEntry[0].ToString("X2"));
                Trace.WriteLine("TRACE: CalibrationMain::RegSave() SaveIdealEntry[0]=0x" + SaveIdealEntry[0].ToString("X2"));

                DriverRegAccessParts drv = new DriverRegAccessParts(regKey, "");

                // A fresh DriverRegAccessParts writes Ideal, Correction, Adjustment, Rotation,
                // InvertedY and then InvertedX. CorrectionOriginal is written only in correction
                // test mode, as in RegLoad.
                drv.IdealEntry = (SaveIdealEntry);
                drv.CorrectionEntry = (SaveCorrectionEntry);
                drv.AdjustmentEntry = (SaveAdjustmentEntry);
                drv.RotationEntry = (SaveRotationEntry);
                drv.InvertedYEntry = (SaveInvertedYEntry);
                drv.InvertedXEntry = (SaveInvertedXEntry);

                /* 原点補正テスト  レジストリ書込処理 */
                if (0 != MultiMonitorControler.Properties.Settings.Default.TestCorrectionRotationMode)
                {
                    Trace.WriteLine("TRACE: CalibrationMain::RegSave() TestCorrectionRotationMode=" + MultiMonitorControler.Properties.Settings.Default.TestCorrectionRotationMode);

                    drv.CorrectionOriginalEntry = (SaveCorrectionOriginalEntry);
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::RegSave()");
            }
        }
        /// <summary>
        /// 調整値の切替
        /// </summary>
        private bool DevAdjustmentEntryOn()
        {
            return DevAdjustmentEntryOnOff(true);
        }
        private bool DevAdjustmentEntryOff()
        {
            return DevAdjustmentEntryOnOff(false);
        }
        private bool DevAdjustmentEntryOnOff(bool onoff)
        {
            bool rv=true;

            Trace.WriteLine("TRACE: CalibrationMain::DevAdjustmentEntryOnOff() onoff=" + onoff);

            try
            {
                // Each call opens its own TouchDevice with mouse input mode false and sends 1 for
                // on, 0 for off. Finish runs only after a successful Start, including when the
                // send fails. The method returns false if Start fails, the send fails or anything
                // throws.
                TouchDevice td = new TouchDevice(regKey, false);

                if ( td.Start() )
                {
                    if (!td.SendAdjustment((onoff) ? 1 : 0))
                    {
                        rv = false;
                    }
                    td.Finish();
                }
                else{
                    rv = false;
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::DevAdjustmentEntryOnOff()");
                rv = false;
            }
            return rv;
        }

        /// <summary>
        /// リバースの切替
        /// </summary>
        private bool DevInvertedXYEntry(Int32 _rx, Int32 _ry)
        {
            bool rv=true;

            Trace.WriteLine("TRACE: CalibrationMain::DevInvertedXYEntry() x=" + _rx + " y=" + _ry);

            try
            {
                TouchDevice td = new TouchDevice(regKey, false);

                if ( td.Start() )
                {
                    // Only the value 1 counts as inverted; any other value sends false for that
                    // axis.
                    if (!td.SendReverseXY((1==_rx)?true:false, (1== _ry)?true:false))
                    {
                        rv = false;
                    }
                    td.Finish();
                }
                else{
                    rv = false;
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::DevInvertedXYEntry()");
                rv = false;
            }
            return rv;
        }
        /// <summary>
        /// 回転モードの切替
        /// </summary>
        private bool DevRotationEntryChange(Int32 _deg)
        {
            bool rv=true;

            Trace.WriteLine("TRACE: CalibrationMain::DevRotationEntryChange() deg="+_deg);

            try
            {
                TouchDevice td = new TouchDevice(regKey, false);

                if ( td.Start() )
                {
                    // The raw degree value is passed through: the saved registry rotation when
                    // restoring, or 0 in mouse point mode.
                    if (!td.SendRotation(_deg))
                    {
                        rv = false;
                    }
                    td.Finish();
                }
                else{
                    rv = false;
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationMain::DevRotationEntryChange()");
                rv = false;
            }
            return rv;
        }

    }
}
