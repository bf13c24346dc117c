using MultiMonitorControler.Properties;
using MultiMonitorControler.Unmanaged;
using MultiMonitorControler.RegstryAccess;
using MultiMonitorControler.DeviceContoroler;
using MultiMonitorControler.ProcessControler;

namespace MultiMonitorControler.DriverUninstall
{
    /// <summary>
    /// Runs one uninstall: UninstallInit, then UninstallBegin, then UninstallMain on the worker,
    /// then UninstallEnd. Step records progress and the result.
    /// </summary>
    internal class UninstallDriver
    {
        UninstallParam uParam;
        UninstallDriverStep Step;

        public UninstallDriver() {
            Step = new UninstallDriverStep();
        }

        #region getter
        public bool getUninstallTypeCom() {
            return uParam.TypeCom;
        }

        public bool getUninstallStepUpdate() {
            return Step.update;
        }

        public string getUninstallWaitInst() {
            return uParam.waitInst;
        }
        #endregion

        #region works
        /// <summary>
        /// The update flag is cleared only after the copy is taken, so the clone still shows it and
        /// the waiting updateOn loop is released.
        /// </summary>
        public object getUninstallStepClone() {
            object cloneStep = Step.Clone();
            Step.updateOff();
            return cloneStep;
        }
        #endregion

        /// <summary>
        /// Step.init comes first because it clears the Win32 last error. uParam is cloned so
        /// changes the caller makes later do not affect this run.
        /// </summary>
        public void UninstallInit(UninstallParam uPm, int updateWait) {
            Step.init(updateWait);
            Step.initStepOn();
            uParam = (UninstallParam)uPm.Clone();
        }

        /// <summary>
        /// No selection, or a device that cannot be uninstalled (TypeInstall), stops with a
        /// message. Otherwise the user is asked, with a warning first when the device is not
        /// started; true only if the user confirms.
        /// </summary>
        public bool UninstallBegin() {
            Step.beginStepOn();
            UninstallMessage um = new UninstallMessage();
            if (0 > uParam.Selected) {
                um.UninstallNotSelect();
                return false;
            }
            if (uParam.TypeInstall) {
                um.UninstallNotSelect();
                return false;
            }
            if (false == uParam.DeviceStarted) {
                return um.UninstallQueryNotStart();
            }
            return um.UninstallQueryStart();
        }

        /// <summary>
        /// Disables the device first when the setting for its type says so (UninstallChildDisable
        /// for the COM driver node, as InstallDriver's cancel path does, else UninstallDeviceDisable),
        /// then uninstalls. A COM driver node is root-enumerated and does not come back, so it is
        /// also deleted. On success the driver's registry key goes. With UninstallAfterWait the
        /// parent's children are then waited for, even after an error.
        /// </summary>
        public int UninstallMain() {
            int iRet = 0;
            int iWinReturnCode;

            Step.mainStepOn();
            if (uParam.TypeCom ? Settings.Default.UninstallChildDisable : Settings.Default.UninstallDeviceDisable) {
                System.Diagnostics.Trace.WriteLine("TRACE: UninstallMain::exDevMgrDeviceDisable(" + uParam.InstId + ") call");
                UnmanagedControler.exDevMgrDeviceDisable(uParam.InstId);
                System.Diagnostics.Trace.WriteLine("TRACE: UninstallMain::exDevMgrDeviceDisable() back");
            }

            System.Diagnostics.Trace.WriteLine("TRACE: UninstallMain::exDevMgrUninstall(" + uParam.InfName + "," + uParam.InstId + ") call");
            iWinReturnCode = UnmanagedControler.exDevMgrUninstall(uParam.InfName, uParam.InstId);
            System.Diagnostics.Trace.WriteLine("TRACE: UninstallMain::exDevMgrUninstall() back");
            // A return of 1 means success that needs a reboot; it is turned into 0 and the reboot
            // flag is set.
            if (0 == iWinReturnCode || 1 == iWinReturnCode) {
                if (1 == iWinReturnCode) {
                    Step.rebootOn();
                    iWinReturnCode = 0;
                }
                if (uParam.TypeCom) {
                    System.Diagnostics.Trace.WriteLine("TRACE: UninstallMain::exDevMgrDeviceDelete(" + uParam.InstId + ") call");
                    UnmanagedControler.exDevMgrDeviceDelete(uParam.InstId);
                    System.Diagnostics.Trace.WriteLine("TRACE: UninstallMain::exDevMgrDeviceDelete() back");
                    // A failed delete (the uninstall may have removed the node already) must not
                    // reach a later errorOn.
                    UnmanagedControler.exDevMgrWin32LastErrClear();
                }
                DriverRegAccess drvRegAccess = new DriverRegAccess(uParam.InstId);
                drvRegAccess.DeleteKey();
            }
            else {
                Step.errorOn();
            }
            iRet = iWinReturnCode;

            if (Settings.Default.UninstallAfterWait && 0 < uParam.ParId.Length) {
                uParam.waitInst = uParam.ParId;
                Step.rescanStepOn();
                Step.waitStepOn();
                iWinReturnCode = UninstallWaitChildDevice(uParam.waitInst);
                if (0 != iWinReturnCode) {
                    Step.statusCheckTimeoutOn();
                    Step.errorOn();
                }
                iRet = (0 == iRet) ? iWinReturnCode : iRet;
            }
            return iRet;
        }

        /// <summary>
        /// Reports the result; the Win32 code, when there is one, goes to the trace only.
        /// </summary>
        public void UninstallEnd() {
            Step.endStepOn();
            UninstallMessage um = new UninstallMessage();
            if (Step.error) {
                if (0 != Step.win32Err) {
                    SetupDiApiError SetupDiApiErr = new SetupDiApiError();
                    string strErr = SetupDiApiErr.getMsg((SetupDiApiECode)Step.win32Err);
                    System.Diagnostics.Trace.WriteLine("TRACE: UninstallDriver::UninstallEnd: Win32API=0x" + Step.win32Err.ToString("X8") + " [" + strErr + "]");
                }
                else {
                    System.Diagnostics.Trace.WriteLine("TRACE: UninstallDriver::UninstallEnd: ERROR");
                }
                um.UninstallError();
            }
            else {
                System.Diagnostics.Trace.WriteLine("TRACE: UninstallDriver::UninstallEnd: OK" + (Step.reboot ? "(REBOOT)" : ""));
                um.UninstallFinish();
            }
            Step.finishStepOn();
        }

        /// <summary>
        /// A settle wait of UninstallWaitSec seconds, then the poll of the children's state.
        /// A non-zero result means they did not come up in time.
        /// </summary>
        private int UninstallWaitChildDevice(string instId) {
            FormSleep fSleep = new FormSleep(Settings.Default.UninstallWaitSec * 1000, 100);
            fSleep.SleepStart();

            UnmanagedControler.exDevMgrWin32LastErrGet();

            WaitChildDevice waitDev =
                new WaitChildDevice( instId,
                                     Settings.Default.UninstallStateCheckMaxSec * 1000,
                                     Settings.Default.UninstallStateCheckSpanMSec);
            waitDev.CheckStart();

            UnmanagedControler.exDevMgrWin32LastErrGet();

            return waitDev.Result;
        }
    }
}
