/*
 * Shows the devices found by DeviceListCtl in DeviceListBox and installs or uninstalls the driver
 * for the selected entry. FormShow runs DeviceAddForm_LoadMain, which creates dlCtl, the install
 * and uninstall objects and the INF paths, so it must run before any handler or ListBoxUpdate uses
 * them. Each list refresh recomputes two flags, bDeviceListStateNG and bRegEntryStateNG, which
 * EntryNgDevice and getDataState read. A click builds a parameter object from the selected entry
 * and runs the driver work on a BackgroundWorker while the UI thread polls IsBusy, updates a
 * MessageForm and, in StateCheckMode, writes child device state into the list box.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

using MultiMonitorControler.AppInformation;
using MultiMonitorControler.FileInfomation;
using MultiMonitorControler.DeviceInfomation;
using MultiMonitorControler.DriverInstall;
using MultiMonitorControler.DriverUninstall;
using MultiMonitorControler.ProcessControler;

using Calibration.DriverCommunication;

namespace MultiMonitorControler
{
    /// <summary>
    /// デバイス追加ツール / F_セットアップ
    /// </summary>
    public partial class DeviceAdditionForm : Panels.BaseForm
    {
        /// <summary>
        /// オーナーキー
        /// </summary>
        private IWin32Window owner;

        /// <summary>
        /// デバイスリスト格納クラス
        /// </summary>
        private DeviceListCtl dlCtl;

        /// <summary>
        /// ドライバインストールイメージクラス
        /// </summary>
        private InstallDriver install;
        /// <summary>
        /// ドライバアンインストールイメージクラス
        /// </summary>
        private UninstallDriver uninstall;

        /// <summary>
        /// データディレクトリパス
        /// </summary>
        private String infPath;
        /// <summary>
        /// USB用INF文字列
        /// </summary>
        private String infName;
        /// <summary>
        /// シリアル用INF文字列
        /// </summary>
        private String infNameSerial;

        /// <summary>
        /// メッセージフォーム
        /// </summary>
        private Forms.MessageForm msgForm;

        /// <summary>
        /// デバイスリスト状態
        /// ERROR INSTALL DRIVER MISSING
        /// </summary>
        private Boolean bDeviceListStateNG = false;

        /// <summary>
        /// レジストリ状態
        /// ERROR DRIVER MISSING
        /// </summary>
        private Boolean bRegEntryStateNG = false;

        /// <summary>
        /// 詳細表示
        /// </summary>
        private Boolean ProgressMode { get; set; }

        /// <summary>
        /// 未使用インストール情報確認処理 
        /// </summary>
        /// <returns>処理状態(0 = 続行可能 / 1 = 続行不可能)</returns>
        private Boolean EntryNgDevice()
        {
            // Stays false when no flag is set, or when the registry flag is set and the user
            // answers No; becomes true after a repair, or when only the device list flag is set
            // and its warning has been shown.
            Boolean retc = false;

            try
            {
                // The registry flag takes priority: both cases offer a repair, and only the first
                // line of the message depends on whether the device list flag is also set.
                if (getRegEntryStateNG)
                {
                    Trace.WriteLine("TRACE: DisplayPanel1st getRegEntryStateNG = true");
                    String msg = "";

                    if (getDeviceListStateNG)
                    {
                        Trace.WriteLine("TRACE: DisplayPanel1st getDeviceListStateNG = true");

                        msg += Properties.Resources.ThereIsADeviceWhoseInstallStatusIsUnknown + "\n";
                        msg += "\n";
                        msg += Properties.Resources.DoYouWantToTryToRepairRegistryInformation + "\n";
                        msg += "\n";
                        msg += Properties.Resources.IfNoIsSelectedItWillEnd + "\n";
                        msg += "\n";
                    }
                    else
                    {
                        msg += Properties.Resources.IrrelevanceWasFoundInTheInstallInformation + "\n";
                        msg += "\n";
                        msg += Properties.Resources.DoYouWantToTryToRepairRegistryInformation + "\n";
                        msg += "\n";
                        msg += Properties.Resources.IfNoIsSelectedItWillEnd + "\n";
                        msg += "\n";
                    }

                    // Only Yes runs FormDataRecovery and the completion notice; No leaves retc
                    // false and shows nothing more.
                    if (DialogResult.Yes == MessageBox.Show(msg, Properties.Resources.TITLE_Start, MessageBoxButtons.YesNo, MessageBoxIcon.Error))
                    {
                        Trace.WriteLine("TRACE: DisplayPanel1st FormDataRecovery");
                        FormDataRecovery();

                        MessageBox.Show(Properties.Resources.RepairOfRegistryInformationHasBeenCompleted, Properties.Resources.TITLE_Start, MessageBoxButtons.OK, MessageBoxIcon.Information);

                        retc = true;
                    }
                }
                else if (getDeviceListStateNG)
                {
                    Trace.WriteLine("TRACE: DisplayPanel1st getDeviceListStateNG = true");
                    String msg = "";

                    msg += Properties.Resources.ThereIsADeviceWhoseInstallStatusIsUnknown + "\n";
                    msg += "\n";
                    msg += Properties.Resources.ForAnUnknownDeviceUninstallItInTheAddDeviceScreen + "\n";
                    msg += "\n";
                    MessageBox.Show(msg, Properties.Resources.TITLE_Start, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    retc = true;
                }

                // The duplication check runs only after a repair or a warning, passing the current
                // touch panel and monitor duplication results from dlCtl.
                if (retc)
                {
                    Trace.WriteLine("TRACE: DisplayPanel1st CheckDuplication call");
                    CheckDuplication chkDup = new CheckDuplication(Properties.Resources.TITLE_Start, this.getDuplicationTouchPanel, this.getDuplicationMonitor, false);
                }
            }
            catch
            {
            }
            finally
            {
            }
            // Any exception in the block is swallowed, so the caller gets whatever retc held when
            // it was thrown.
            return (retc);
        }
        /// <summary>
        /// 未使用インストール情報確認関数取得
        /// </summary>
        /// <returns></returns>
        public Boolean getDataState
        {
            get
            {
                // True only when both flags are clear; for example device list NG false and
                // registry NG true gives false.
                return (!(this.getDeviceListStateNG | this.getRegEntryStateNG));
            }
        }

        /// <summary>
        /// デバイスリスト状態チェック値を設定します(set)
        /// </summary>
        private Boolean setDeviceListStateNG
        {
            set { this.bDeviceListStateNG = value; }
        }
        /// <summary>
        /// デバイスリスト状態チェック値を取得します(get)
        /// </summary>
        public Boolean getDeviceListStateNG
        {
            get { return (this.bDeviceListStateNG); }
        }
        /// <summary>
        /// レジストリ状態チェック値を設定します(set)
        /// </summary>
        private Boolean setRegEntryStateNG
        {
            set { this.bRegEntryStateNG = value; }
        }
        /// <summary>
        /// レジストリ状態チェック値を取得します(get)
        /// </summary>
        public Boolean getRegEntryStateNG
        {
            get { return (this.bRegEntryStateNG); }
        }
        /// <summary>
        /// タッチパネル重複チェック値を取得します(get)
        /// </summary>
        public Boolean getDuplicationTouchPanel
        {
            get 
            {
                // dlCtl stays null until DeviceAddForm_LoadMain creates it, so before loading this
                // reports no duplication.
                if (dlCtl == null)
                {
                    return (false);
                }
                return (dlCtl.CheckDuplicationTouchPanel());
            }
        }
        /// <summary>
        /// モニター重複チェック値を取得します(get)
        /// </summary>
        public Boolean getDuplicationMonitor
        {
            get
            {
                // Same guard as getDuplicationTouchPanel: no list yet means no duplication is
                // reported.
                if (dlCtl == null)
                {
                    return (false);
                }
                return (dlCtl.CheckDuplicationMonitor());
            }
        }

        /// <summary>
        ///デバイス追加ツール / F_セットアップ 初期化
        /// </summary>
        public DeviceAdditionForm(IWin32Window owner)
        {
            // The controls are created by InitializeComponent before initialization(this) receives
            // the form.
            InitializeComponent();

            initialization(this);

            // フォーム情報更新
            this.owner = owner;

            // 詳細表示
            this.ProgressMode = false;
            // テスト状態確認を設定
            StateCheckMode = Properties.Settings.Default.TestStateCheckMode;
        }

        /// <summary>
        ///デバイス追加ツール / F_セットアップ 表示
        /// </summary>
        public override Boolean FormShow()
        {
            // setFormState is held true for the whole load and cleared in finally even after an
            // exception, the same bracket the click handlers put around their work.
            setFormState = true;
            try
            {
                // LoadMain already computes both flags; ListBoxUpdate refreshes the list and
                // computes them again, so EntryNgDevice reads the latest values.
                DeviceAddForm_LoadMain();

                // 表示
                ListBoxUpdate();
                EntryNgDevice();
            }
            catch
            {
                Trace.WriteLine("CATCH: DeviceAddForm::FormShow");
            }
            finally
            {
                setFormState = false;
            }
            // Always true; load failures are only traced.
            return (true);
        }
        /// <summary>
        /// データ可用性確認(リトライ)
        /// </summary>
        /// <returns></returns>
        public Boolean FormDataRecovery()
        {
            Boolean retc = true;

            // Recovery runs only when at least one flag is set; otherwise retc stays true and
            // nothing changes.
            if (!(this.getDataState))
                {
                    // CheckNotUsed(true) decides the return value, and the following ListBoxUpdate
                    // recomputes both flags from the repaired state.
                    retc = dlCtl.CheckNotUsed(true);
                    // 表示
                    ListBoxUpdate();
                }
            return(retc);
        }

        /// <summary>
        ///デバイス追加ツール / F_セットアップ Load実体
        /// </summary>
        private void DeviceAddForm_LoadMain()
        {
            try
            {
                Trace.WriteLine("TRACE: DeviceAdditonForm::DeviceAddForm_Load() in");

                // setLoadState is false from here and becomes true only after every step below
                // completes, so an exception leaves it false.
                setLoadState = false;

                // パス情報を生成
                AppInfo appInfo       = new AppInfo();
                // infPath is the directory; makeInstallParam joins it with one of the two INF
                // names using a backslash.
                this.infPath          = appInfo.getDriverPath;
                this.infName          = Properties.Settings.Default.InstallInfName;
                this.infNameSerial    = Properties.Settings.Default.InstallSerialInfName;

                // Fresh install and uninstall objects are created on each load, and every later
                // click reuses them.
                this.install          = new InstallDriver();
                this.uninstall        = new UninstallDriver();

                // 条件設定
                int flag     = DeviceInfoTypes.DRIVERS_TO_DEVICE_LIST | DeviceInfoTypes.CONNECT_COM | DeviceInfoTypes.CONNECT_USB;
                int listType = DeviceListTypes.DEVICE_LIST;
                int sortType = Properties.Settings.Default.DeviceListSortType;

                //生成
                this.dlCtl = new DeviceListCtl(this.DeviceListBox, flag, listType, sortType);
                Trace.WriteLine("TRACE: DeviceListCtl()" );

                //表示
                dlCtl.Display();
                Trace.WriteLine("TRACE: Display()");

                // 未使用デバイス確認
                this.setDeviceListStateNG = dlCtl.CheckNotUsedDevice();
                Trace.WriteLine("TRACE: CheckNotUsedDevice() = " + this.getDeviceListStateNG);

                // 形跡存在確認(true = エラー表示あり)
                this.setRegEntryStateNG = dlCtl.CheckNotUsedReg(false);
                Trace.WriteLine("TRACE: CheckNotUsedReg() = " + this.getRegEntryStateNG);

                setLoadState = true;
            }
            catch
            {
                Trace.WriteLine("CATCH: DeviceAddForm::DeviceAddForm_LoadMain");
            }
            finally
            {
            }
        }

        /// <summary>
        /// ボタン押下：リストボックス更新
        /// </summary>
        private void DeviceListUpdate_Click(object sender, EventArgs e)
        {
            // A click is ignored while either bFormState or getFormState is true; otherwise
            // setFormState is held true until finally.
            if (this.bFormState)
            {
                Trace.WriteLine("TRACE: DeviceAddForm::DeviceListUpdate_Click Busy");
                return;
            }
            else if (this.getFormState)
            {
                return;
            }
            setFormState = true;

            try
            {
                ListBoxUpdate();
            }
            catch
            {
                Trace.WriteLine("CATCH: DeviceAddForm::DeviceListUpdate_Click");
            }
            finally
            {
                setFormState = false;
            }
        }

        /// <summary>
        /// ボタン押下：インストール(実機)
        /// </summary>
        private Boolean Install_Click_Proc( Boolean mouseMode )
        {
            // アプリ起動中メッセージ
            String msg = "";
            // The first message is shown until the worker reports its wait step.
            msg += Properties.Resources.InstallHasStarted + "\n";
            msg += "\n";
            msg += Properties.Resources.PleaseWaitForAWhile + "\n";
            
            // "インストール作業開始"メッセージ表示
            this.msgForm = new Forms.MessageForm(owner);
            this.msgForm.MessageInit(Properties.Resources.TITLE_Install, msg);
            this.msgForm.FormShow();

            // バックグラウンド処理 実行
            InstallBgWorker.RunWorkerAsync(1);

            int ix = 0;
            FormSleep waitProcess = new FormSleep(100, 10);
            // The UI thread stays in this loop until InstallMain returns, pausing through
            // waitProcess on each pass.
            while (this.InstallBgWorker.IsBusy)
            {
                waitProcess.SleepStart();

                // ix is a one-shot latch: the first step with waitStep set swaps the message once
                // and sets ix to 1, after which each pass may call DisplayDeviceState.
                if (ix == 0)
                {
                    // The step is read only when getInstallStepUpdate reports a change, and then
                    // through the clone returned by getInstallStepClone.
                    if (install.getInstallStepUpdate())
                    {
                        InstallDriverStep step = (InstallDriverStep)install.getInstallStepClone();
                        if (step.waitStep)
                        {
                            msg = "";
                            msg += Properties.Resources.ScanForHardwareChangeHasStarted + "\n";
                            msg += "\n";
                            msg += Properties.Resources.PleaseWaitForAWhile + "\n";
                            this.msgForm.Message = msg;
                            ix++;
                        }
                    }
                }

                if (ix != 0)
                {
                    // With InstallAfterWait set, each pass after the wait step shows the child
                    // devices of the instance InstallMain is waiting on.
                    if (Properties.Settings.Default.InstallAfterWait == true)
                    {
                        DisplayDeviceState( install.getInstallWaitInst() );
                    }
                }
            }
            // "インストール作業開始"メッセージ非表示
            this.msgForm.FormHide();
            this.msgForm.Dispose();
            Misc.ActivateMainForm();
            // InstallEnd(false) supplies the result, which decides in Install_Click whether the
            // mouse driver stage follows.
            return( install.InstallEnd(false) );
        }
        private void Install_Click(object sender, EventArgs e)
        {
            // Same reentry guard as the other click handlers.
            if (this.bFormState)
            {
                Trace.WriteLine("TRACE: DeviceAddForm::Install_Click Busy");
                return;
            }
            else if (this.getFormState)
            {
                return;
            }
            setFormState = true;
            try
            {
                // installStarted records that InstallBegin succeeded, so InstallEnd(true) and the
                // refresh below run even when the mouse stage is skipped or fails.
                Boolean installStarted = false;
                Boolean mouseInstall = false;

                // パラメータ生成
                this.install.InstallInit((InstallParam)makeInstallParam(), ProgressMode ? 10 : 0);
                if (install.InstallBegin())
                {
                    installStarted = true;
                    // インストール過程別画面表示 including wait screen
                    if (Install_Click_Proc( false ))
                    {
                        // The mouse stage runs only when the main install succeeded and
                        // MainMouseSettingOff is 0.
                        if (Properties.Settings.Default.MainMouseSettingOff == 0)
                        {
                            mouseInstall = true;
                        }
                    }
                }

                if (mouseInstall)
                {
                    Trace.WriteLine("TRACE: MOUSE DRIVER INSTALL ////////////////////////////////////////");
                    // The mouse target is looked up from the instance the main install waited on;
                    // an empty value skips the lookup and leads to the warning.
                    String parentInst = install.getInstallWaitInst();
                    String targetInst = "";
                    if (0 < parentInst.Length)
                    {
                        FormSleep waitReg = new FormSleep(1000, 10);
                        int retryMax = 5;
                        int retry = 0;
                        // Up to 5 attempts, each reading a fresh TouchDevice; waitReg pauses
                        // between attempts but not after the last, so a symbol found on the third
                        // attempt costs two pauses.
                        while (true)
                        {
                            TouchDevice touchDev = new TouchDevice(parentInst, true);
                            if (0 < touchDev.rawInputDeviceSymbol.Length)
                            {
                                // Backslashes in the instance id become '#', so "USB\A\1" is
                                // passed as "USB#A#1", and SymbolToInst maps the raw input symbol
                                // to the target instance.
                                RegstryAccess.DriverRegAccessParts regParts = new RegstryAccess.DriverRegAccessParts(parentInst.Replace("\\", "#"), "");
                                targetInst = regParts.SymbolToInst(touchDev.rawInputDeviceSymbol);
                                break;
                            }
                            retry++;
                            if (retryMax <= retry)
                            {
                                break;
                            }
                            Trace.WriteLine("TRACE: MOUSE DRIVER INSTALL WAIT REG UPDATE");
                            waitReg.SleepStart();
                        }
                    }
                    Trace.WriteLine("TRACE: MOUSE DRIVER INSTALL: par=" + parentInst);
                    Trace.WriteLine("TRACE: MOUSE DRIVER INSTALL: tar=" + targetInst);

                    // An empty target means no symbol was found within the retries, and only the
                    // warning is shown.
                    if (0 < targetInst.Length)
                    {
                        // マウスドライバ パラメータ生成
                        this.install.InstallInit((InstallParam)makeMouseInstallParam(targetInst), ProgressMode ? 10 : 0);
                        if (install.InstallMouseBegin(Properties.Settings.Default.InstallMouseStandard))
                        {
                            // The mouse stage result is not checked; installStarted alone drives
                            // the ending below.
                            Install_Click_Proc( true );
                        }
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.InstallHIDMouseNone, Properties.Resources.TITLE_Install, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                if (installStarted)
                {
                    // The list is refreshed only outside StateCheckMode, because in that mode
                    // DisplayDeviceState has filled the list box with state lines.
                    install.InstallEnd(true);
                    if (StateCheckMode == false)
                    {
                        // リスト情報を更新
                        this.ListBoxUpdate();
                    }
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: DeviceAddForm::Install_Click");
            }
            finally
            {
                setFormState = false;
            }
        }
        /// <summary>
        /// ボタン押下：アンインストール
        /// </summary>
        private void Uninstall_Click(object sender, EventArgs e)
        {
            // Same reentry guard as the other click handlers.
            if (this.bFormState)
            {
                Trace.WriteLine("TRACE: DeviceAddForm::Uninstall_Click Busy");
                return;
            }
            else if (this.getFormState)
            {
                return;
            }
            setFormState = true;

            try
            {
                // Parameters come from the current selection; with nothing selected Selected is -1
                // and the other members keep their defaults.
                this.uninstall.UninstallInit((UninstallParam)makeUninstallParam(), ProgressMode ? 10 : 0);
                if (uninstall.UninstallBegin())
                {
                    // アプリ起動中メッセージ
                    String msg = "";
                    msg += Properties.Resources.UninstallHasStarted + "\n";
                    msg += "\n";
                    msg += Properties.Resources.PleaseWaitForAWhile + "\n";

                    // "アンインストール作業開始"メッセージ表示
                    this.msgForm = new Forms.MessageForm(owner);
                    this.msgForm.MessageInit(Properties.Resources.TITLE_Uninstall, msg);
                    this.msgForm.FormShow();

                    // バックグラウンド処理 実行
                    this.UninstallBgWorker.RunWorkerAsync(2);

                    int ix = 0;
                    FormSleep waitProcess = new FormSleep(100, 10);
                    // Same polling loop as Install_Click_Proc, using the uninstall step and
                    // UninstallAfterWait.
                    while (this.UninstallBgWorker.IsBusy)
                    {
                        waitProcess.SleepStart();
                        if (ix == 0)
                        {
                            if (this.uninstall.getUninstallStepUpdate())
                            {
                                UninstallDriverStep step = (UninstallDriverStep)this.uninstall.getUninstallStepClone();
                                if (step.waitStep)
                                {
                                    msg = "";
                                    msg += Properties.Resources.ScanForHardwareChangeHasStarted + "\n";
                                    msg += "\n";
                                    msg += Properties.Resources.PleaseWaitForAWhile + "\n";
                                    this.msgForm.Message = msg;
                                    ix++;
                                }
                            }
                        }
                        if (ix != 0)
                        {
                            if (Properties.Settings.Default.UninstallAfterWait == true)
                            {
                                DisplayDeviceState(this.uninstall.getUninstallWaitInst());
                            }
                        }
                    }
                    // "アンインストール作業開始"メッセージ非表示
                    this.msgForm.FormHide();
                    this.msgForm.Dispose();
                    Misc.ActivateMainForm();
                    // UninstallEnd runs after the message form is gone and before the list
                    // refresh.
                    uninstall.UninstallEnd();
                    // Outside StateCheckMode the list is always refreshed; in StateCheckMode only
                    // when getUninstallTypeCom reports true.
                    if (StateCheckMode == false)
                    {
                        // リスト情報を更新
                        this.ListBoxUpdate();
                    }
                    else if (uninstall.getUninstallTypeCom())
                    {
                        // リスト情報を更新
                        this.ListBoxUpdate();
                    }
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: DeviceAddForm::Uninstall_Click");
            }
            finally
            {
                setFormState = false;
            }
        }
        /// <summary>
        /// ボタン押下：メンテナンス
        /// </summary>
        private void MaintenanceBtn_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 稼働状態 & Progress出力
        /// </summary>
        private void DisplayDeviceState(String targetInst)
        {
            // Does nothing outside StateCheckMode, so with it off the polling loops never touch
            // the list box.
            if (StateCheckMode == false)
            {
                return;
            }
            Trace.WriteLine("TRACE: ::DisplayDeviceState() in");

            FormSleep waitProcess = new FormSleep(20, 10);

            // ループ入口
            waitProcess.SleepStart();

            // デバイスリストクリア
            dlCtl.Clear();
            waitProcess.Total = 1;
            waitProcess.SleepStart();

            // リストボックス出力
            this.DeviceListBox.Items.Add(" DEVICE : " + targetInst);
            DeviceStatusCheck statCheck = new DeviceStatusCheck(targetInst);
            statCheck.chkChildDevice();

            int ix;
            String dispData;
            for (ix = 0; ix < statCheck.getSaveChildNum; ix++)
            {
                // Status, problem and the third value are written as eight hex digits, so 26
                // prints as 0x0000001A.
                dispData =  " [" + ix + "] INST:" + statCheck.getSaveChildInst(ix);
                dispData += " ST:0x" + statCheck.getSaveChildSt(ix).ToString("X8");
                dispData += " PROB:0x" + statCheck.getSaveChildProb(ix).ToString("X8");
                dispData += " CR:0x" + statCheck.getSaveChildCr(ix).ToString("X8");
                dispData += " CHK:" + statCheck.getSaveChildChk(ix);
                this.DeviceListBox.Items.Add(dispData);
                Trace.WriteLine("TRACE: ::DisplayDeviceState() " + dispData);
            }

            // The wait lasts while either worker is busy, at most 30 passes, since waitEnd drops
            // by 100 from 3000 on each pass.
            int waitEnd = 3000;
            int waitCount = 100;
            while (InstallBgWorker.IsBusy || UninstallBgWorker.IsBusy)
            {
                waitProcess.Total = waitCount;
                waitProcess.SleepStart();
                waitEnd = waitEnd - waitCount;
                if( waitEnd <= 0 )
                {
                    break;
                }
            }
            Trace.WriteLine("TRACE: ::DisplayDeviceState() out");
        }

        /// <summary>
        /// 情報更新
        /// </summary>
        public Boolean ListBoxUpdate()
        {
            // dlCtl must already exist, so this is valid only after DeviceAddForm_LoadMain.
            Trace.WriteLine("TRACE: DeviceAddtionForm::ListBoxUpdate() in");
            // リストボックスを更新
            this.dlCtl.Update();

            // 未使用デバイス確認
            this.setDeviceListStateNG = dlCtl.CheckNotUsedDevice();
            Trace.WriteLine("TRACE: CheckNotUsedDevice() = " + this.getDeviceListStateNG);

            // 形跡存在確認(true = エラー表示あり)
            this.setRegEntryStateNG = dlCtl.CheckNotUsedReg(false);
            Trace.WriteLine("TRACE: CheckNotUsedReg() = " + this.getRegEntryStateNG);

            // Always true; the results of the checks are in the two flags.
            return (true);
        }

        /// <summary>
        ///  バックグラウンド ドライバインストール処理 実体
        /// </summary>
        private void InstallBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread while the UI thread polls this same install object for its
            // step and wait instance.
            e.Result = this.install.InstallMain();
        }
        /// <summary>
        ///  バックグラウンド ドライバアンインストール処理 実体
        /// </summary>
        private void UninstallBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread while Uninstall_Click polls the same uninstall object.
            e.Result = this.uninstall.UninstallMain();
        }

        /// <summary>
        /// インストールパラメータ生成
        /// </summary>
        public Object makeInstallParam()
        {
            // Starts from the InstallParam defaults: Selected -1, empty strings and false values.
            InstallParam par = new InstallParam();

            // デバイスリスト位置
            par.Selected = dlCtl.getSelected;

            // 有効位置
            if (0 <= par.Selected)
            {
                // USB or SERIAL
                par.TypeInstall = dlCtl.getSelectTypeInstall;
                // 状態取得
                par.DeviceStarted = dlCtl.getSelectNodeStatus.Started;
                // INF選択
                par.InfName = this.infPath + "\\";
                // For example infPath "drv" with a USB entry gives "drv\" followed by
                // InstallInfName; any other entry uses InstallSerialInfName.
                par.InfName += dlCtl.getSelectTypeUsb ? this.infName : this.infNameSerial;
                // Inst Id
                par.InstId = dlCtl.getSelectInstId;
                // com情報    
                par.TypeCom = dlCtl.getSelectTypeCom;
                // new moniter id
                par.NewMoniID = dlCtl.getNewMoniID;
            }
            return (par);
        }

        /// <summary>
        /// マウスドライバ インストールパラメータ生成
        /// </summary>
        public Object makeMouseInstallParam(String targetInst)
        {
            InstallParam par = new InstallParam();

            // Built from targetInst alone, not from the list selection, so Selected stays -1.
            par.TypeInstall = true;

            // 状態取得
            par.DeviceStarted = true;
            // INF選択
            par.InfName = this.infPath + "\\";
            par.InfName += Properties.Settings.Default.InstallMouseInfName;
            // Inst Id
            par.InstId = targetInst;
            // TargetSingle is set only for the mouse stage; makeInstallParam leaves it false.
            par.TargetSingle = true;
            return (par);
        }

        /// <summary>
        /// アンインストールパラメータ生成
        /// </summary>
        public Object makeUninstallParam()
        {
            // The UninstallParam constructor assigns nothing, so with no selection the string
            // members stay null and TypeInstall stays false.
            UninstallParam par = new UninstallParam();

            // デバイスリスト位置
            par.Selected = dlCtl.getSelected;

            // 有効位置
            if (0 <= par.Selected)
            {
                // USB or SERIAL
                par.TypeInstall = !dlCtl.getSelectTypeUninstall;
                // 状態取得
                par.DeviceStarted = dlCtl.getSelectNodeStatus.Started;
                // INF選択
                if (Properties.Settings.Default.UninstallInf == true)
                {
                    String infFile = dlCtl.getSelectInfFile;
                    // The INF file is named only when at most one entry uses it; a count of 2
                    // gives "", so an INF shared by another device is not passed on.
                    par.InfName = 1 < dlCtl.getCountInfFile( infFile ) ? "" : infFile;
                }
                else
                {
                    par.InfName = "";
                }
                // Inst_Id
                par.InstId = dlCtl.getSelectInstId;
                par.TypeCom = dlCtl.getSelectTypeComDriver;
                {
                    // The parent instance id is read through the Begin, GetPar and End calls in
                    // that order, into a buffer with a capacity of 1024 characters, and becomes
                    // ParId.
                    int targetId = 0;
                    StringBuilder strBld = new StringBuilder(1024);
                    Unmanaged.UnmanagedControler.exDevMgrInstanceInfoBegin(par.InstId, ref targetId);
                    Unmanaged.UnmanagedControler.exDevMgrInstanceInfoGetPar(strBld, ref targetId);
                    Unmanaged.UnmanagedControler.exDevMgrInstanceInfoEnd();

                    par.ParId = strBld.ToString();
                }
            }
            return (par);
        }
    }
}
