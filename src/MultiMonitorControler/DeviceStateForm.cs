/*
 * Shows a status list of connected devices and offers two actions on the selected entry:
 * restarting that device, and running an external maintenance tool against it. The first FormShow
 * builds the DeviceListCtl and DeviceRestart objects over DeviceListBox. Later shows and the
 * update button only refresh that list, so both objects stay null until the form is first shown.
 * Each button handler holds setFormState true while it works and traces any exception instead of
 * letting it escape. Long operations keep the UI alive by pumping messages with
 * Application.DoEvents while a MessageForm shows progress, either inside FormSleep or in the loop
 * that waits for the launched tool to exit.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

namespace MultiMonitorControler
{
    public partial class DeviceStateForm : MultiMonitorControler.Panels.BaseForm
    {
        /// <summary>
        /// True until the first FormShow, which uses it to choose between building the list objects
        /// and only refreshing them.
        /// </summary>
        private bool Show1st { set; get; }
        /// <summary>
        /// Taken from Owner at construction and passed as the owner of every MessageForm this form
        /// opens.
        /// </summary>
        private System.Windows.Forms.IWin32Window owner;
        /// <summary>
        /// Progress window for the current long operation; each operation creates a new one and
        /// disposes it when it ends.
        /// </summary>
        private MultiMonitorControler.Forms.MessageForm msgForm;

        /// <summary>
        /// Created by the first FormShow; maps list indexes to device instance ids and refreshes
        /// DeviceListBox.
        /// </summary>
        private MultiMonitorControler.DeviceInfomation.DeviceListCtl dlCtl;
        private DeviceRestart dRestart;

        // AppExecute
        private bool waitProcess = false;
        /// <summary>
        /// Polled by the wait loop in ExecuteApplicationWait; when it is found true, it is reset
        /// and the running tool is killed.
        /// </summary>
        private bool killProcess = false;

        // ---------------------
        // Base Function Area IN
        // LoadMainForm IN
        // ---------------------
        public DeviceStateForm()
        {
            // InitializeComponent must run first, so the controls exist before initialization and
            // the visibility changes below touch them.
            InitializeComponent();
            initialization(this);
            owner = this.Owner;

            // Read once here; deviceRestartFinish skips its list refresh when this is true.
            StateCheckMode = Properties.Settings.Default.TestStateCheckMode;

            // -------
            Show1st = true;

            // With maintenance turned off, the whole maintenance group is hidden.
            // MaintenanceBtn_Click checks the same setting again, so the tool cannot be started
            // even if the button is reached.
            if (Properties.Settings.Default.TPMaintenanceExecOn == false)
            {
                label4.Visible = false;
                MaintenanceBtn.Visible = false;
                groupBox4.Visible = false;
            }
        }

        // LoadMainForm
        public override bool FormShow()
        {
            // Held true for the whole show and cleared in finally, so it is reset even when
            // building or refreshing the list throws.
            setFormState = true;

            try
            {
                // The list objects are built once; every later show reuses them and only re-reads
                // device state.
                if (Show1st == true)
                {
                    Show1st = false;

                    DeviceStateForm_LoadMain();
                }
                else
                {
                    dlCtl.Update();
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: DeviceStateForm::FormShow");
            }
            finally
            {
                setFormState = false;
            }
            return true;
        }

        private void DeviceStateForm_LoadMain()
        {
            int dev;
            int listType;
            int sortType;

            try
            {
                Trace.WriteLine("TRACE: DeviceStateForm::DeviceStateForm_LoadMain() in");

                // The device flags are combined bitwise: the status-list driver set plus
                // USB-connected devices.
                dev = MultiMonitorControler.DeviceInfomation.DeviceInfoTypes.DRIVERS_TO_STATUS_LIST | MultiMonitorControler.DeviceInfomation.DeviceInfoTypes.CONNECT_USB;
                listType = MultiMonitorControler.DeviceInfomation.DeviceListTypes.STATUS_LIST;
                // The sort order comes from user settings and is read only here, when this form
                // builds its list on its first show.
                sortType = Properties.Settings.Default.StateListSortType;
                dlCtl = new MultiMonitorControler.DeviceInfomation.DeviceListCtl(this.DeviceListBox, dev, listType, sortType);
                dlCtl.Display();

                // DeviceRestart is given the same ListBox that dlCtl fills.
                dRestart = new DeviceRestart(this.DeviceListBox);
            }
            catch
            {
                Trace.WriteLine("CATCH: DeviceStateForm::DeviceStateForm_LoadMain");
            }
        }

        /// <summary>
        /// Runs the select, confirm, restart and report sequence of deviceRestartMain, with the
        /// form state flag held for its duration.
        /// </summary>
        private void DeviceRestart_Click(object sender, EventArgs e)
        {
            setFormState = true;

            try
            {
                deviceRestartMain();
            }
            catch
            {
                Trace.WriteLine("CATCH: DeviceStateForm::DeviceRestart_Click");
            }
            finally
            {
                setFormState = false;
            }
        }

        /// <summary>
        /// Re-reads device state into the list. Before the first FormShow dlCtl is null, and the
        /// resulting exception is only traced.
        /// </summary>
        private void DeviceListUpdate_Click(object sender, EventArgs e)
        {
            setFormState = true;

            try
            {
                dlCtl.Update();
            }
            catch
            {
                Trace.WriteLine("CATCH: DeviceStateForm::DeviceListUpdate_Click");
            }
            finally
            {
                setFormState = false;
            }
        }

        private void MaintenanceBtn_Click(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.TPMaintenanceExecOn == false)
            {
                return;
            }

            // getFormState being true means another operation of this form is running, so the
            // click is ignored instead of starting a second tool.
            if (getFormState == true)
            {
                return;
            }
            setFormState = true;

            // The form is disabled during the run because the wait loops pump messages, which
            // would otherwise let more clicks reach these handlers. It is re-enabled in finally.
            this.Enabled = false;

            try
            {
                MaintenanceOpen();
            }
            catch
            {
                Trace.WriteLine("CATCH: DeviceStateForm::MaintenanceBtn_Click");
            }
            finally
            {
                this.Enabled = true;
                setFormState = false;
            }
        }

        // --------------------------
        // Button Function IN
        // --------------------------
        // touch maintenance execute
        private void MaintenanceOpen()
        {
            // SELECTION INDEX CHECK
            int _instIndex = DeviceListBox.SelectedIndex;
            // With no selection (index -1) dlCtl is not asked and the id stays empty, which the
            // check below rejects.
            string _inst = (0 <= _instIndex) ? dlCtl.getIndexToInstId(_instIndex) : "";

            // The tool needs a visible form, a selected row and a known instance id for that row.
            if ((this.Visible == false) || (_inst.Length <= 0) || (_instIndex < 0))
            {
                Trace.WriteLine("TRACE: BasicSettingForm::MaintenanceOpen() selection NG");

                MessageBox.Show(Properties.Resources.TPM_SelectNG,
                    Properties.Resources.TPM_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            // GET PROGRAM PATH
            AppInformation.AppInfo AI = new AppInformation.AppInfo();
            string _executeFilePath = AI.getTPMaintenanceProgramPath;

            // The full path is the tool folder from AppInfo plus the configured file name, joined
            // with one backslash.
            _executeFilePath = _executeFilePath + '\\' + Properties.Settings.Default.TPMaintenanceProgram;

            // A missing file stops the method here with an error message, before any driver mode
            // is changed.
            FileControler.FileIO fileRef = new FileControler.FileIO(_executeFilePath);
            if (fileRef.getExists == false)
            {
                Trace.WriteLine("TRACE: BasicSettingForm::MaintenanceOpen() not application NG");

                MessageBox.Show(Properties.Resources.TPM_ExecuteFileNone,
                    Properties.Resources.TPM_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            // optional parameter give path
            string _param = "\"" + _executeFilePath + "\"";

            // TouchPanel Instance Parameter GET
            string _filteringInst = "";
            // Set only on the COM path; it selects the branch below that wraps the run in debug on
            // and debug off.
            bool flg_Driver_Mode_Change = false;

            // A COM-connected device takes the driver's symbol as its argument, and the tool runs
            // with the driver in debug mode. Other devices are found through their "&MI_01" child
            // interface, and the driver mode is left alone. In both cases the tool path is
            // started with this string as its arguments.
            if (dlCtl.chkIndexToComConnect(_instIndex) == true)
            {
                // DRIVER OPEN
                Calibration.DriverCommunication.TouchDevice tDeviceRef = new Calibration.DriverCommunication.TouchDevice(_inst);
                // The driver's communication symbol becomes the tool's argument in place of an
                // interface path.
                _filteringInst = tDeviceRef.communicationDeviceSymbol;
                flg_Driver_Mode_Change = true;
            }
            else
            {
                // Returns an empty string when no matching child interface is found, which the
                // check below turns into an error.
                _filteringInst = getKeyInst(_inst, "&MI_01");
            }

            if (_filteringInst.Length <= 0)
            {
                Trace.WriteLine("TRACE: BasicSettingForm::MaintenanceOpen() inst NG");
                MessageBox.Show(Properties.Resources.TPM_ExecuteInfoNG,
                    Properties.Resources.TPM_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // touch panel maintenance execute
            bool flgSuccess = false;

            if (flg_Driver_Mode_Change == true)
            {
                // DRIVER CHANGE:debug mode
                msgForm = new MultiMonitorControler.Forms.MessageForm(owner);
                msgForm.MessageInit(Properties.Resources.TPM_Title, Properties.Resources.TPM_StateDriverModeChange);
                msgForm.FormShow();

                // DoEvents lets the message form paint before the driver call below blocks the UI
                // thread.
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);

                // A failure to enter debug mode is shown as a warning but does not stop the run.
                // The message form is hidden while the warning is up and shown again afterwards.
                if (chgDriverModeDebug(_inst, true) == false)
                {
                    msgForm.FormHide();

                    MessageBox.Show(MultiMonitorControler.Properties.Resources.SettingSaveFaild,
                    MultiMonitorControler.Properties.Resources.TITLE_SettingChanged,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    msgForm.FormShow();
                }

                // EXECUTE
                msgForm.Message = Properties.Resources.TPM_StateTPMaintenanceBusy;

                Application.DoEvents();
                System.Threading.Thread.Sleep(10);

                // Blocks, while still pumping messages, until the tool exits. _param is the quoted
                // tool path and _filteringInst is its argument.
                flgSuccess = ExecuteApplicationWait(_param, _filteringInst);

                // DRIVER REBACK(RESTART)
                msgForm.Message = Properties.Resources.TPM_StateDriverModeChange;

                Application.DoEvents();
                System.Threading.Thread.Sleep(10);

                // Debug mode is switched off whatever the tool result was, so the driver returns
                // to its normal mode even after a failed run.
                bool flgMode = chgDriverModeDebug(_inst, false);

                msgForm.FormHide();
                // The progress window is closed before the warning below, so the warning appears
                // alone.
                msgForm.Dispose();

                if (flgMode == false)
                {
                    MessageBox.Show(MultiMonitorControler.Properties.Resources.SettingSaveFaild,
                    MultiMonitorControler.Properties.Resources.TITLE_SettingChanged,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                // EXECUTE
                msgForm = new MultiMonitorControler.Forms.MessageForm(owner);
                // Without a mode change, one message stands for the whole run.
                msgForm.MessageInit(Properties.Resources.TPM_Title, Properties.Resources.TPM_StateTPMaintenanceBusy);
                msgForm.FormShow();

                flgSuccess = ExecuteApplicationWait(_param, _filteringInst);

                msgForm.FormHide();
                msgForm.Dispose();
            }

            // result treatment
            Misc.ActivateMainForm();
            // flgSuccess is true when the tool was started and waited for without an exception;
            // the tool's exit code is not examined.
            if (flgSuccess == false)
            {
                Trace.WriteLine("TRACE: BasicSettingForm::MaintenanceOpen() NG");

                MessageBox.Show(Properties.Resources.TPM_ExecuteNG,
                    Properties.Resources.TPM_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the driver for instId, sends debug on or off, and closes it again. Returns false
        /// if opening fails or the send reports failure.
        /// </summary>
        private bool chgDriverModeDebug(string instId, bool debugMode)
        {
            bool flgSuccess = false;

            Calibration.DriverCommunication.TouchDevice tDeviceRef = new Calibration.DriverCommunication.TouchDevice(instId);
            if (tDeviceRef.Start() == true)
            {
                if (debugMode == true)
                {
                    flgSuccess = tDeviceRef.SendDriverModeDebugOn();
                }
                else
                {
                    flgSuccess = tDeviceRef.SendDriverModeDebugOff();
                }

                // Finish is reached only after a successful Start, so a device that failed to open
                // is not closed.
                tDeviceRef.Finish();
            }

            return flgSuccess;
        }

        /// <summary>
        /// Turns a listed instance id into a device interface path for the tool. It goes up to the
        /// parent, down to the child whose id contains _key, then down to that child's first child.
        /// Any step that finds nothing makes the result empty.
        /// </summary>
        private string getKeyInst(string _instId, string _key)
        {
            string _parentInst = "";
            string _buf_childInst = "";
            string _keyInst = "";

            // Get parent interface(Displayed information is child interface)
            if (Properties.Settings.Default.DeviceListHidCompositePar == true)
            {
                // With this setting the listed id already is the parent, so no lookup is needed.
                _parentInst = _instId;
            }
            else
            {
                int _handle = 0;
                // Stays empty unless the unmanaged Begin call returns 0, which skips every later
                // step and yields an empty result.
                _parentInst = "";

                // INSTANCE INFORMATION BEGIN
                if (Unmanaged.UnmanagedControler.exDevMgrInstanceInfoBegin(_instId, ref _handle) == 0)
                {
                    // A 1024-character buffer receives the parent id from the unmanaged call.
                    StringBuilder strBuf = new StringBuilder(1024);
                    strBuf.Length = 0;
                    strBuf.Append("");

                    // The handle from Begin is passed on, and End follows right after to release
                    // the instance information Begin opened.
                    int _retCode2nd = Unmanaged.UnmanagedControler.exDevMgrInstanceInfoGetPar(strBuf, ref _handle);

                    // INSTANCE INFORMATION RELEASE
                    Unmanaged.UnmanagedControler.exDevMgrInstanceInfoEnd();

                    _parentInst = strBuf.ToString();
                }
            }

            // GET CHILD INTERFACE(NEED EXCLUSIVE GET);USB HUB CHILD
            if (0 < _parentInst.Length)
            {
                // parent and child list of Instance acquisition
                DeviceInfomation.DeviceStatusCheck deviceStatusRef = new DeviceInfomation.DeviceStatusCheck(_parentInst);
                // Fills the child list of the parent that getSaveChildNum and getSaveChildInst
                // read below.
                deviceStatusRef.chkChildDevice();

                // child list check
                for (int _i = 0; _i < deviceStatusRef.getSaveChildNum; _i++)
                {
                    _buf_childInst = deviceStatusRef.getSaveChildInst(_i);

                    int _ind = -1;
                    try
                    {
                        // The child id is upper-cased before the search, so _key must be given in
                        // upper case to match, as "&MI_01" is.
                        _ind = _buf_childInst.ToUpper().IndexOf(_key);
                    }
                    catch
                    {
                        _ind = -1;
                    }

                    // SEARCHED
                    if (0 < _ind)
                    {
                        // Only a match after the first character counts, and the first matching
                        // child wins.
                        _keyInst = _buf_childInst;
                        break;
                    }
                }
            }

            // GET CHILD INTERFACE(NEED EXCLUSIVE GET);USB COMPOSITE CHILD
            // ex_HUB USB COMPOSITE(application parent is USB COMPOSITE)
            if (0 < _keyInst.Length)
            {
                // parent and child list of Instance acquisition
                DeviceInfomation.DeviceStatusCheck deviceStatusRef = new DeviceInfomation.DeviceStatusCheck(_keyInst);
                // The matched interface is itself a parent; its first child is the instance the
                // tool needs, and no child means no result.
                deviceStatusRef.chkChildDevice();

                if (0 < deviceStatusRef.getSaveChildNum)
                {
                    _keyInst = deviceStatusRef.getSaveChildInst(0);
                }
                else
                {
                    _keyInst = "";
                }
            }

            // GET HID PASS
            if (0 < _keyInst.Length)
            {
                // HID PASS GET
                _keyInst = "\\\\?\\" + _keyInst.Replace('\\', '#') + "#{4d1e55b2-f16f-11cf-88cb-001111000030}";
            }

            // The result has the shape of a device interface path, e.g. child id A\B\C becomes
            // \\?\A#B#C#{4d1e55b2-…}; it is empty when any lookup step found nothing.
            return _keyInst;
        }

        // ------------------
        // execute
        // ------------------

        // LINK FormSleepEvent IN
        private bool ExecuteApplicationWait(string FileName, string Arguments)
        {
            // Starts the tool and blocks until it exits while pumping messages. Returns true if it
            // was started and waited for without an exception.
            Trace.WriteLine("TRACE: BasicSettingForm::ExecuteApplicationWait() in");

            bool flgSuccess = false;

            try
            {
                System.Diagnostics.Process p = new System.Diagnostics.Process();

                // A name in quotes never starts on Mono; Windows starts it the same without them.
                p.StartInfo.FileName = FileName.Trim('"');
                // On Unix, Mono splits Arguments by shell rules, where a backslash escapes the next
                // character: doubled, the device path's backslashes arrive as Windows passes them.
                p.StartInfo.Arguments = (Environment.OSVersion.Platform == PlatformID.Unix) ? Arguments.Replace("\\", "\\\\") : Arguments;

                // SERVICE END SYNCHRONIZING
                p.SynchronizingObject = this;

                // APPLICATION END: LINK METHOD
                p.Exited += new System.EventHandler(p_Exited);
                // Events are enabled before Start, so Exited is raised even for a tool that quits
                // at once. With SynchronizingObject set to this form, p_Exited runs on the UI
                // thread during a DoEvents call in the loop below.
                p.EnableRaisingEvents = true;   // .Exited:event execution

                // SERVICE START
                p.Start();

                // WAIT TIME
                waitProcess = true;
                // Both flags are reset before waiting, so a leftover kill request from an earlier
                // run cannot affect this one.
                killProcess = false;

                // Polls every 100 ms and writes a trace line every 3000 ms, that is every 30
                // passes, while waiting.
                int _waitMs = 100;
                int _waitLogMs = 1000 * 3;          // waiting
                int _sumLogMs = 0;
                while (waitProcess)
                {
                    // Handles pending messages, including the Exited notification that ends the
                    // loop.
                    Application.DoEvents();             // forced termination
                    System.Threading.Thread.Sleep(_waitMs);

                    // killProcess TEST
                    if (killProcess == true)
                    {
                        Trace.WriteLine("TRACE: BasicSettingForm::ExecuteApplicationWait() kill");
                        killProcess = false;
                        p.Kill();
                    }

                    // wait count UP
                    _sumLogMs += _waitMs;
                    if (_waitLogMs <= _sumLogMs)
                    {
                        Trace.WriteLine("TRACE: BasicSettingForm::ExecuteApplicationWait() "
                            + _sumLogMs.ToString() + "(ms)");

                        _sumLogMs = 0;
                    }
                }
                p.Dispose();

                // Reached only after p_Exited has cleared waitProcess.
                flgSuccess = true;
            }
            catch
            {
                Trace.WriteLine("TRACE: BasicSettingForm::ExecuteApplicationWait() catch");
                // An exception, for instance from Start, ends the wait and makes the method return
                // false.
                waitProcess = false;
            }

            Trace.WriteLine("TRACE: BasicSettingForm::ExecuteApplicationWait() out");

            return flgSuccess;
        }

        // ProcessExit event
        private void p_Exited(object sender, EventArgs e)
        {
            Trace.WriteLine("TRACE: BasicSettingForm::ExecuteApplicationWait() Exited");
            // Ends the wait loop in ExecuteApplicationWait at its next check.
            waitProcess = false;
        }

        // ------------------
        // DEVICE RESTART
        // ------------------
        private void deviceRestartMain()
        {
            // Stops here if nothing is selected or the user answered No.
            if (deviceRestartBegin() == false)
            {
                return;
            }

            // MESSAGE
            string _buf = "";
            _buf = _buf + Properties.Resources.RestartHasStarted + "\n";
            _buf = _buf + "\n";
            _buf = _buf + Properties.Resources.PleaseWaitForAWhile + "\n";

            msgForm = new MultiMonitorControler.Forms.MessageForm(owner);
            msgForm.MessageInit(Properties.Resources.TITLE_Restart, _buf);
            msgForm.FormShow();

            // WAIT
            ProcessControler.FormSleep ffs = new ProcessControler.FormSleep(20, 10);
            // A fixed 20 ms wait in 10 ms steps. It pumps messages, so the message form appears
            // before the restart call blocks.
            ffs.SleepStart();

            // DEVICE RESTART
            int _ret = dRestart.Restart(dlCtl.getSelectInstId);

            // STATE CHECK
            bool flgTimeOut = false;

            // A nonzero RestartScanMode skips both the wait and the state check. flgTimeOut then
            // stays false, and only _ret decides the result message.
            if (Properties.Settings.Default.RestartScanMode != 0)
            {
                Trace.WriteLine("RESTART: NOT SCAN");
            }
            else
            {
                // Without RestartAfterWait there is no state check either.
                if (Properties.Settings.Default.RestartAfterWait == true)
                {
                    // MESSAGE
                    _buf = "";
                    _buf = _buf + Properties.Resources.ScanForHardwareChangeHasStarted + "\n";
                    _buf = _buf + "\n";
                    _buf = _buf + Properties.Resources.PleaseWaitForAWhile + "\n";
                    msgForm.Message = _buf;

                    // WAIT
                    ffs.SleepStart();

                    // waiting time(MSEC)
                    int _msecWait = Properties.Settings.Default.RestartWaitSec * 1000;
                    // The same FormSleep is reused. The call just above still waits the 20 ms it
                    // was built with; from here on it waits RestartWaitSec, e.g. 5 s becomes 5000
                    // ms in 100 ms steps.
                    ffs.Total = _msecWait;
                    ffs.Span = 100;
                    ffs.SleepStart();

                    // STATE CHECK
                    int _msecMax = Properties.Settings.Default.RestartStateCheckMaxSec * 1000;
                    // The state check waits at most RestartStateCheckMaxSec seconds, polling every
                    // RestartStateCheckSpanMSec ms; false means the device did not come back in
                    // time.
                    int _msecSpan = Properties.Settings.Default.RestartStateCheckSpanMSec;

                    if (dRestart.StateCheck(dlCtl.getSelectInstId, _msecMax, _msecSpan) == false)
                    {
                        flgTimeOut = true;
                    }
                }
            }

            msgForm.FormHide();
            msgForm.Dispose();
            // The progress window is closed and the main form activated before the result message
            // is shown.
            Misc.ActivateMainForm();

            deviceRestartFinish(_ret, flgTimeOut);
        }

        /// <summary>
        /// Returns true only when a row is selected and the user confirmed with Yes.
        /// </summary>
        private bool deviceRestartBegin()
        {
            // check selection
            int index = DeviceListBox.SelectedIndex;
            if (index < 0)
            {
                // MESSAGE
                string _buf = "";
                _buf = _buf + Properties.Resources.DeviceIsNotSelected + "\n";
                _buf = _buf + "\n";
                _buf = _buf + Properties.Resources.SelectOneFromTheStatusList + "\n";

                MessageBox.Show(_buf, Properties.Resources.TITLE_Restart, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
            }

            // CONFIRMATION
            if (DialogResult.No == MessageBox.Show(Properties.Resources.DoYouWantToRestartTheDevice,
                                                    Properties.Resources.TITLE_Restart,
                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                return false;
            }

            return true;
        }

        private void deviceRestartFinish(int ret, bool timeOut)
        {
            // With StateCheckMode on, the list is not refreshed here.
            if (StateCheckMode == false)
            {
                dlCtl.Update();
            }

            // A ret of 0 reports completion unless the state check timed out, which has its own
            // message whatever ret is.
            if ((ret == 0) && (timeOut == false))
            {
                // MESSAGE
                string _buf = "";
                _buf = _buf + Properties.Resources.DeviceRestartHasBeenCompleted + "\n";
                _buf = _buf + "\n";
                _buf = _buf + Properties.Resources.PleaseRestartThePC + "\n";
                MessageBox.Show(_buf, Properties.Resources.TITLE_Restart, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                if (timeOut == true)
                {
                    // MESSAGE
                    string _buf = "";
                    _buf = _buf + Properties.Resources.ConfirmationOfDeviceStartTimedOutAfterTheDeviceRestarted + "\n";
                    _buf = _buf + "\n";
                    _buf = _buf + Properties.Resources.PleaseRestartThePC + "\n";
                    MessageBox.Show(_buf, Properties.Resources.TITLE_Restart, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // MESSAGE
                    string _buf = "";
                    _buf = _buf + Properties.Resources.DeviceRestartFailed + "\n";
                    _buf = _buf + "\n";
                    _buf = _buf + Properties.Resources.PleaseRestartThePC + "\n";
                    MessageBox.Show(_buf, Properties.Resources.TITLE_Restart, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        // --------------------------
        // END OF PROGRAM
        // --------------------------
        protected override void Dispose(bool disposing)
        {
            // Releases the designer components, then lets the base form dispose itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
