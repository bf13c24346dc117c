/*
 * Drives one driver installation through fixed phases, recording progress in a shared
 * InstallDriverStep that callers can poll. A caller runs InstallInit first, which resets the step
 * flags and keeps its own copy of the parameters. Next comes InstallBegin or InstallMouseBegin to
 * check files and ask the user, then InstallMain, then InstallEnd to turn the recorded flags into
 * a result and a message. InstallMain picks a single-target, COM or USB path; the COM and USB
 * paths write device registry entries around the unmanaged install call and can then wait for the
 * device.
 */
using System.Text;
using MultiMonitorControler.Properties;
using MultiMonitorControler.AppInformation;
using MultiMonitorControler.FileControler;
using MultiMonitorControler.Unmanaged;
using MultiMonitorControler.RegstryAccess;
using MultiMonitorControler.DeviceContoroler;
using MultiMonitorControler.ProcessControler;

namespace MultiMonitorControler.DriverInstall
{
    class InstallDriver
    {
        /// <summary>
        /// Private copy made in InstallInit, so later changes to the caller's object do not affect
        /// this run; InstallInit must run before anything reads it.
        /// </summary>
        InstallParam iParam;
        /// <summary>
        /// Progress and outcome flags shared by every phase. Each ...On call also raises the update
        /// flag and may block in updateOn until a poller clears it.
        /// </summary>
        InstallDriverStep Step;

        public InstallDriver() {
            Step = new InstallDriverStep();
        }

        #region getter
        public bool getInstallTypeCom() {
            return iParam.TypeCom;
        }

        public bool getInstallStepUpdate() {
            return Step.update;
        }

        public string getInstallWaitInst() {
            return iParam.waitInst;
        }
        public void setInstallWaitInst(string inst) {
            iParam.waitInst = inst;
        }

        public string getInstallInst() {
            return iParam.InstId;
        }
        #endregion

        #region works
        /// <summary>
        /// Returns a snapshot for a poller and then clears the update flag, which also lets a
        /// pending wait in updateOn end early.
        /// </summary>
        public object getInstallStepClone() {
            object cloneStep = Step.Clone();
            Step.updateOff(); //clone後に消す
            return cloneStep;
        }


        #endregion
        /// <summary>
        /// Resets every step flag, using updateWait as the per-change wait budget in milliseconds,
        /// then marks the init step.
        /// </summary>
        public void InstallInit(InstallParam iPm, int updateWait) {
            Step.init(updateWait);
            Step.initStepOn();
            iParam = (InstallParam)iPm.Clone();
        }
        /// <summary>
        /// Each failed check shows its message and returns false; when all checks pass, the result
        /// is the user's answer to the start query.
        /// </summary>
        public bool InstallBegin() {
            Step.beginStepOn();
            InstallMessage im = new InstallMessage();
            // A negative Selected and an unset TypeInstall both report that nothing is selected.
            if (0 > iParam.Selected) {
                im.InstallNotSelect();
                return false;
            }
            if (false == iParam.TypeInstall) {
                im.InstallNotSelect();
                return false;
            }
            if (false == iParam.DeviceStarted) {
                im.InstallNotStart();
                return false;
            }

            FileIO f = new FileIO(iParam.InfName);
            if (false == f.getExists) {
                im.InstallInfFileNone();
                return false;
            }

            // The default registry file must exist under the application's mfd path, with its name
            // chosen by connection type.
            string defaultFileName =
                iParam.TypeCom ?
                  Settings.Default.InstallDefaultRegFileNameCom
                  : Settings.Default.InstallDefaultRegFileNameUsb;
            AppInfo appInfo = new AppInfo();
            string mfdPath = appInfo.getMfdPath;
            FileIO fDefaultRegFile = new FileIO(mfdPath + "\\" + defaultFileName);
            if ( false == fDefaultRegFile.getExists ){
                im.InstallDefaultRegFile();
                return false;
            }

            return im.InstallQueryStart();
        }
        /// <summary>
        /// Checks only the INF file; in stdMode the start query is skipped and true is returned.
        /// </summary>
        public bool InstallMouseBegin( bool stdMode) {
            Step.beginStepOn();
            InstallMessage im = new InstallMessage();
            FileIO f = new FileIO(iParam.InfName);
            if (false == f.getExists) {
                im.InstallInfFileNone();
                return false;
            }

            if (stdMode) {
                return true;
            }

            return im.InstallMouseQueryStart();
        }

        /// <summary>
        /// TargetSingle takes priority over TypeCom; the result is 0 on success, otherwise the
        /// first nonzero code.
        /// </summary>
        public int InstallMain() {
            int iRet = 0;
            if (iParam.TargetSingle) {
                iRet = InstallMainSingle();
            } else if (iParam.TypeCom) {
                iRet = InstallMainCom();
            } else {
                iRet = InstallMainUsb();
            }
            return iRet;
        }
        
        /// <summary>
        /// Returns true only when no error was recorded. With msgMode false, no step flags change
        /// and no messages are shown; only trace output is written. Outcomes are checked in order:
        /// cancel, a stored Win32 code, other errors, reboot, then plain success.
        /// </summary>
        public bool InstallEnd(bool msgMode)
        {
            bool bRet = false;

            if (msgMode) {
                Step.endStepOn();
            }
            InstallMessage im = new InstallMessage();

            if (Step.error) {
                if (Step.cancel) {
                    System.Diagnostics.Trace.WriteLine("TRACE: InstallDriver::InstallEnd: CANCEL");
                    if (msgMode) {
                        im.InstallCancel();
                    }
                }
                else if (0 != Step.win32Err) {
                    // win32Err holds the code errorOn captured; it is only traced here, and the
                    // user sees the generic error message.
                    SetupDiApiError SetupDiApiErr = new SetupDiApiError();
                    string strErr = SetupDiApiErr.getMsg((SetupDiApiECode)Step.win32Err);
                    System.Diagnostics.Trace.WriteLine("TRACE: InstallDriver::InstallEnd: Win32API=0x" + Step.win32Err.ToString("X8") + " [" + strErr + "]");
                    if (msgMode) {
                        im.InstallError();
                    }
                }
                else {
                    System.Diagnostics.Trace.WriteLine("TRACE: InstallDriver::InstallEnd: ERROR");
                    if (msgMode) {
                        im.InstallError();
                    }
                }
            }
            else if (Step.reboot) {
                System.Diagnostics.Trace.WriteLine("TRACE: InstallDriver::InstallEnd: OK(REBOOT)");
                bRet = true;
                if (msgMode) {
                    im.InstallReboot();
                }
            }
            else {
                System.Diagnostics.Trace.WriteLine("TRACE: InstallDriver::InstallEnd: OK");
                bRet = true;
                if (msgMode) {
                    im.InstallFinish();
                }
            }

            if (msgMode) {
                Step.finishStepOn();
            }
            return bRet;
        }

        private int InstallMainSingle() {
            int iRet = 0;
            int iWinReturnCode = 0;

            if (0 == iRet) {
                Step.mainStepOn();
                System.Diagnostics.Trace.WriteLine("TRACE: InstallMainSingle::exDevMgrInstall(" + iParam.InfName + "," + iParam.InstId + ") call");
                iWinReturnCode = UnmanagedControler.exDevMgrInstall(iParam.InfName, iParam.InstId);
                System.Diagnostics.Trace.WriteLine("TRACE: InstallMainSingle::exDevMgrInstall() back");
                // 0 means success and 1 means success needing a reboot, which is recorded and
                // folded to 0. Any other code marks an error and captures the last Win32 error.
                if (0 == iWinReturnCode || 1 == iWinReturnCode) {
                    if (1 == iWinReturnCode) {
                        Step.rebootOn();
                        iWinReturnCode = 0;
                    }
                }
                else {
                    Step.errorOn();
                }
                // This guard keeps the first nonzero code; the same pattern in the other paths
                // lets a later step's code surface only when earlier steps returned 0.
                iRet = (0 == iRet) ? iWinReturnCode : iRet;
            }
            return iRet;
        }

        private int InstallMainCom() {
            int iRet = 0;
            int iWinReturnCode;

            string inf = iParam.InfName;
            string hwid = Settings.Default.InstallSerialInfGUID;
            const int bufMax = 1024;
            // Receives the instance id that InstallMainComRegCreate finds, which is later the
            // device to wait on; it stays empty if node creation fails.
            System.Text.StringBuilder instBuf = new System.Text.StringBuilder(bufMax);
            instBuf.Length = 0;

            // With TestInstallDevMgrReset set, the unmanaged device manager is finished and
            // reinitialised both before and after the install.
            if ( Settings.Default.TestInstallDevMgrReset ){
                UnmanagedControler.exDevMgrFinish();
                UnmanagedControler.exDevMgrInit();
            }

            if (0 == iRet) {
                iWinReturnCode = InstallMainCom2Step(inf, hwid, instBuf);
                iRet = (0 == iRet) ? iWinReturnCode : iRet;
            }

            if (Settings.Default.TestInstallDevMgrReset ) {
                UnmanagedControler.exDevMgrFinish();
                UnmanagedControler.exDevMgrInit();
            }

            // The wait runs after any outcome other than a cancel, including a non-cancel error.
            bool bCancel = Step.cancel;

            if (false == bCancel
             && Settings.Default.InstallAfterWait ){
                iParam.waitInst = instBuf.ToString();
                Step.rescanStepOn();
                UnmanagedControler.exDevMgrWin32LastErrGet();
                Step.waitStepOn();
                UnmanagedControler.exDevMgrWin32LastErrGet();
                iWinReturnCode = InstallWaitChildDevice(iParam.waitInst);
                // A nonzero wait result marks a status-check timeout and an error; it becomes the
                // return value only if the install itself returned 0.
                if (0 != iWinReturnCode){
                    Step.statusCheckTimeoutOn();
                    Step.errorOn();
                }
                iRet = (0 == iRet) ? iWinReturnCode : iRet;
            }
            return iRet;
        }


        /// <summary>
        /// Returns 0 on success. A failed node creation returns its code at once, before any
        /// registry key is written.
        /// </summary>
        private int InstallMainCom2Step(string inf, string hwid,
                                        System.Text.StringBuilder targetInst){

            int iRet = 0;
            DriverRegAccess drvRegAccess;

            System.Diagnostics.Trace.WriteLine("TRACE: InstallMainCom2Step::exDevMgrDevNodeCreate(" + inf + "," + hwid + ") call");
            iRet = UnmanagedControler.exDevMgrDevNodeCreate(inf, hwid);
            System.Diagnostics.Trace.WriteLine("TRACE: InstallMainCom2Step::exDevMgrDevNodeCreate() back");
            UnmanagedControler.exDevMgrWin32LastErrGet();

            if (0 != iRet) {
                Step.errorOn();
                return iRet;
            }

            // Registry entries are written before the driver install; a cancelled install removes
            // them again below.
            InstallMainComRegCreate(targetInst);

            // With TestComRegDmy equal to 1 the driver is installed on the found instance id;
            // otherwise it is installed by hardware id.
            if (1 == Settings.Default.TestComRegDmy) { 
                //テストのため
                System.Diagnostics.Trace.WriteLine("TRACE: InstallMainCom2Step::exDevMgrInstall(" + inf + "," + targetInst.ToString() + ") call");
                iRet = UnmanagedControler.exDevMgrInstall(inf, targetInst.ToString());
                System.Diagnostics.Trace.WriteLine("TRACE: InstallMainCom2Step::exDevMgrInstall() back");
            }
            else {
                System.Diagnostics.Trace.WriteLine("TRACE: InstallMainCom2Step::exDevMgrInstallToHwId(" + inf + "," + hwid + ") call");
                iRet = UnmanagedControler.exDevMgrInstallToHwId(inf, hwid);
                System.Diagnostics.Trace.WriteLine("TRACE: InstallMainCom2Step::exDevMgrInstallToHwId() back");
            }

            if (0 == iRet || 1 == iRet) {
                if (1 == iRet) {
                    Step.rebootOn();
                    iRet = 0;
                }
            }
            else {
                Step.errorOn();

                // Cancel comes from errorOn seeing the no-Authenticode-catalog code. The new
                // device is then optionally disabled, uninstalled, and its registry key deleted.
                if (Step.cancel) {
                    if (Settings.Default.UninstallChildDisable) {
                        System.Diagnostics.Trace.WriteLine("TRACE: InstallMainCom2Step::exDevMgrDeviceDisable(" + targetInst.ToString() + ") call");
                        UnmanagedControler.exDevMgrDeviceDisable(targetInst.ToString());
                        System.Diagnostics.Trace.WriteLine("TRACE: InstallMainCom2Step::exDevMgrDeviceDisable() back");
                    }

                    System.Diagnostics.Trace.WriteLine("TRACE: InstallMainCom2Step::exDevMgrUninstall( ," + targetInst.ToString() + ") call");
                    UnmanagedControler.exDevMgrUninstall("", targetInst.ToString());
                    System.Diagnostics.Trace.WriteLine("TRACE: InstallMainCom2Step::exDevMgrUninstall() back");
                    drvRegAccess = new DriverRegAccess(targetInst.ToString());
                    drvRegAccess.DeleteKey();
                }
            }
            return iRet;
        }

        /// <summary>
        /// Fills targetInst with the instance id from the device manager. It then creates that
        /// instance's key, stores and imports the COM registry file, and records the monitor id,
        /// port, controller type and device type.
        /// </summary>
        private void InstallMainComRegCreate(System.Text.StringBuilder targetInst) {
            UnmanagedControler.exDevMgrFindInfoInstId(targetInst);
            DriverRegAccess drvRegAccess;

            if (1 == Settings.Default.TestComRegDmy) { //テストのため
                string strInstId = targetInst.ToString();
                int len = strInstId.Length;
                // The test key is named by the last four characters of the instance id, so the id
                // must be at least four characters long or Substring throws.
                drvRegAccess = new DriverRegAccess(strInstId.Substring(len - 4, 4));
                drvRegAccess.CreateKey();
                drvRegAccess.PortEntry = iParam.InstId;
            }

            drvRegAccess = new DriverRegAccess(targetInst.ToString());
            drvRegAccess.CreateKey();
            string strRegFile = Settings.Default.InstallDefaultRegFileNameCom;
            drvRegAccess.RegFileEntry = strRegFile;
            drvRegAccess.EntryRegFile(strRegFile);

            drvRegAccess.MoniIDEntry = iParam.NewMoniID;
            // In the COM path iParam.InstId is stored as the port entry rather than used as the
            // install target.
            drvRegAccess.PortEntry = iParam.InstId;
            drvRegAccess.ControllerTypeEntry = Settings.Default.InstallControllerType;
            // The AND keeps only the lowest bit of the setting, so the stored type is 0 or 1.
            drvRegAccess.DeviceTypeEntry = 1 & Settings.Default.InstallDeviceType;
        }

        private int InstallMainUsb() {
            int iRet = 0;
            int iWinReturnCode;

            if (0 == iRet) {
                Step.mainStepOn();
                // The key is named by iParam.InstId, the same id passed to the install call, and
                // is deleted again on cancel.
                DriverRegAccess drvRegAccess = new DriverRegAccess(iParam.InstId);
                drvRegAccess.CreateKey();

                string strRegFile = Settings.Default.InstallDefaultRegFileNameUsb;
                drvRegAccess.RegFileEntry = strRegFile;
                drvRegAccess.EntryRegFile(strRegFile);

                drvRegAccess.MoniIDEntry = iParam.NewMoniID;
                drvRegAccess.ControllerTypeEntry = Settings.Default.InstallControllerType;
                // 0 AND any value is 0, so the USB path always stores device type 0.
                drvRegAccess.DeviceTypeEntry = 0 & Settings.Default.InstallDeviceType;

                System.Diagnostics.Trace.WriteLine("TRACE: InstallMainUsb::exDevMgrInstall(" + iParam.InfName + "," + iParam.InstId + ") call");
                iWinReturnCode = UnmanagedControler.exDevMgrInstall(iParam.InfName, iParam.InstId);
                System.Diagnostics.Trace.WriteLine("TRACE: InstallMainUsb::exDevMgrInstall() back");
                if (0 == iWinReturnCode || 1 == iWinReturnCode) {
                    if (1 == iWinReturnCode) {
                        Step.rebootOn();
                        iWinReturnCode = 0;
                    }
                }
                else {
                    Step.errorOn();
                    if (Step.cancel) {
                        drvRegAccess.DeleteKey();
                    }
                }
                iRet = (0 == iRet) ? iWinReturnCode : iRet;
            }


            // Unlike the COM path, this wait does not check Step.cancel, and it waits on
            // iParam.InstId itself.
            if (Settings.Default.InstallAfterWait) {
                iParam.waitInst = iParam.InstId;
                Step.rescanStepOn();
                Step.waitStepOn();
                iWinReturnCode = InstallWaitChildDevice(iParam.waitInst);
                if (0 != iWinReturnCode) {
                    Step.statusCheckTimeoutOn();
                    Step.errorOn();
                }
                iRet = (0 == iRet) ? iWinReturnCode : iRet;
            }
            return iRet;
        }

        /**
         * wait
         */
        private int InstallWaitChildDevice(string instId) {
            // Both settings are in seconds and are converted to milliseconds; for example,
            // InstallWaitSec 3 and InstallStateCheckMaxSec 10 give 3000 and 10000. The
            // WaitChildDevice Result is returned, and callers treat a nonzero value as a
            // status-check timeout.
            int iSleepMax = Settings.Default.InstallWaitSec * 1000;
            int iSpanMSec = 100;

            FormSleep fSleep = new FormSleep(iSleepMax, iSpanMSec);
            fSleep.SleepStart();

            UnmanagedControler.exDevMgrWin32LastErrGet();

            int iStateCheckMaxSec = Settings.Default.InstallStateCheckMaxSec * 1000;
            int iStateCheckSpanMSec = Settings.Default.InstallStateCheckSpanMSec;
            WaitChildDevice waitDev =
                new WaitChildDevice( instId,
                                     iStateCheckMaxSec,
                                     iStateCheckSpanMSec);
            waitDev.CheckStart();

            UnmanagedControler.exDevMgrWin32LastErrGet();

            return waitDev.Result;
        }

    }
}
