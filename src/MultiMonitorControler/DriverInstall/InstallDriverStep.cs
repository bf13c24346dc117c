/*
 * Holds the progress and outcome flags of one driver installation. Phase flags only go from false
 * to true through their ...On methods until init clears them. Each phase change also raises an
 * update flag, which a poller reads through a Clone snapshot and clears with updateOff. errorOn
 * pulls the last Win32 error from the unmanaged layer and turns the no-Authenticode-catalog code
 * into a cancel.
 */
using System;
using MultiMonitorControler.ProcessControler;
using MultiMonitorControler.Unmanaged;
using MultiMonitorControler.DeviceContoroler;

namespace MultiMonitorControler.DriverInstall
{
    class InstallDriverStep : ICloneable
    {
        /// <summary>
        /// Set by the constructor and startStepOn; init clears it.
        /// </summary>
        private bool bStartStep;
        private bool bInitStep;
        private bool bBeginStep;
        private bool bMainStep;
        private bool bRescanStep;
        private bool bWaitStep;
        private bool bEndStep;
        private bool bFinishStep;

        private bool bError;
        private bool bStatusCheckTimeout;
        /// <summary>
        /// Raised by each phase change and cleared by updateOff, which also ends a pending updateOn
        /// wait.
        /// </summary>
        private bool bUpdate;
        private bool bReboot;
        private bool bCancel;

        /// <summary>
        /// Milliseconds that updateOn may wait for the update flag to be cleared; 0 or less means
        /// no wait.
        /// </summary>
        private int iUpdateWait;
        /// <summary>
        /// Last Win32 error captured by errorOn; 0 when none has been captured.
        /// </summary>
        private int iWin32Err;

        public InstallDriverStep() {
            bStartStep = true; 
        }

        #region ICloneable メンバ
        /// <summary>
        /// MemberwiseClone is enough because every field is a bool or an int, so the copy is an
        /// independent snapshot.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion

        /// <summary>
        /// Must run before a new install; it is the only method that clears the phase flags, cancel
        /// and the stored Win32 code.
        /// </summary>
        public void init(int updateWait) {
            bStartStep = false;
            bInitStep = false;
            bBeginStep = false;
            bMainStep = false;
            bRescanStep = false;
            bWaitStep = false;
            bEndStep = false;
            bFinishStep = false;

            bError = false;
            bStatusCheckTimeout = false;
            bUpdate = false;
            bReboot = false;
            bCancel = false;

            iUpdateWait = updateWait;
            iWin32Err = 0;
            UnmanagedControler.exDevMgrWin32LastErrClear();
        }

        public bool startStep {
            get { return bStartStep; }
        }
        public bool initStep {
            get { return bInitStep; }
        }
        public bool beginStep {
            get { return bBeginStep; }
        }
        public bool mainStep {
            get { return bMainStep; }
        }
        public bool rescanStep {
            get { return bRescanStep; }
        }
        public bool waitStep {
            get { return bWaitStep; }
        }
        public bool endStep {
            get { return bEndStep; }
        }
        public bool finishStep {
            get { return bFinishStep; }
        }

        public bool error {
            get { return bError; }
        }
        public bool statusCheckTimeout {
            get { return bStatusCheckTimeout; }
        }
        public bool update {
            get { return bUpdate; }
        }
        public bool reboot {
            get { return bReboot; }
        }
        public bool cancel {
            get { return bCancel; }
        }

        public int win32Err {
            get { return iWin32Err; }
        }


        public void startStepOn() {
            bStartStep = true;
            updateOn();
        }
        public void initStepOn() {
            bInitStep = true;
            updateOn();
        }
        public void beginStepOn() {
            bBeginStep = true;
            updateOn();
        }
        public void mainStepOn() {
            bMainStep = true;
            updateOn();
        }
        public void rescanStepOn() {
            bRescanStep = true;
            updateOn();
        }
        public void waitStepOn() {
            bWaitStep = true;
            updateOn();
        }
        public void endStepOn() {
            bEndStep = true;
            updateOn();
        }
        public void finishStepOn() {
            bFinishStep = true;
            updateOn();
        }

        /// <summary>
        /// The error flag is set even if reading the Win32 error throws; cancel, once set, stays
        /// set until init.
        /// </summary>
        public void errorOn() {
            try {
                iWin32Err = UnmanagedControler.exDevMgrWin32LastErrGet();
                UnmanagedControler.exDevMgrWin32LastErrClear();
                // A missing Authenticode catalog counts as a cancel, which makes InstallEnd show
                // the cancel message and triggers cleanup in the COM and USB install paths.
                if ((int)SetupDiApiECode.NoAuthenticodeCatalog == iWin32Err) {
                    bCancel = true;
                    System.Diagnostics.Trace.WriteLine("TRACE: InstallDriverStep::errorOn() CANCEL ON");
                }
                else {
                    System.Diagnostics.Trace.WriteLine("TRACE: InstallDriverStep::errorOn() ERROR ON");
                }
            }
            catch {
                System.Diagnostics.Trace.WriteLine("CATCH: InstallDriverStep::errorOn()");
            }
            bError = true;
        }
        /// <summary>
        /// Clears only the error flag; cancel and the captured Win32 code remain.
        /// </summary>
        public void errorOff() {
            bError = false;
        }

        public void statusCheckTimeoutOn() {
            bStatusCheckTimeout = true;
        }
        public void statusCheckTimeoutOff() {
            bStatusCheckTimeout = false;
        }

        /// <summary>
        /// Loops while bUpdate stays set, calling SleepStart on a FormSleep built with 20 and
        /// taking 20 off the budget each pass. For example, a budget of 100 allows at most 5
        /// passes, fewer if updateOff clears bUpdate meanwhile.
        /// </summary>
        public void updateOn() {
            bUpdate = true;

            if (0 < iUpdateWait){
                int iSleepMax = iUpdateWait;
                int iSpanMSec = 20;

                FormSleep fSleep = new FormSleep(iSpanMSec, 10);
                while ( bUpdate && (0 < iSleepMax) ){
                    fSleep.SleepStart();
                    iSleepMax -= iSpanMSec;
                }
            }
        }
        public void updateOff() {
            bUpdate = false;
        }

        public void rebootOn() {
            bReboot = true;
        }
        public void rebootOff() {
            bReboot = false;
        }

    }
}
