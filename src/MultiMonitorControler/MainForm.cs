/*
 * Runs the main settings window. On load it stops unless the process is an administrator, no other
 * instance is running and the unmanaged device manager starts. It then registers seven sub-forms
 * with a PanelControler keyed by button name, shows the device-addition one and hides the buttons
 * turned off in the settings. Each side button's Click goes through pControler.Change; when that
 * returns true, the pressed button is highlighted and a status device list is checked for
 * duplicates through CheckDuplication. Closing is refused while pControler.Being is true; after
 * closing, .reg files in the app's reg folder are deleted and the device manager is finished.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MultiMonitorControler
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Panel numbers passed to pControler.add and compared in ClickButton; None is 0 and the
        /// seven panels follow as 1 to 7, in the same order as the buttons in moveBtn.
        /// </summary>
        enum PanelType
        {
            None = 0,
            DeviceAdditionPanel,
            BasicSettingPanel,
            TouchSettingPanel,
            MouseSettingPanel,
            MonitorSettingPanel,
            DeviceStatePanel,
            ToolInfomationPanel,
        };

        /// <summary>
        /// Set only after exDevMgrInit succeeds and cleared in DvrMgrFinish, so exDevMgrFinish runs
        /// once per successful init and never when start-up stopped earlier.
        /// </summary>
        private bool DevMgrInitState { get; set; }
        /// <summary>
        /// PanelType number of the highlighted button; starting at None means the first ClickButton
        /// call always repaints.
        /// </summary>
        private int CurPanel { get; set; }
        /// <summary>
        /// Holds the sub-forms, looked up by button Name; its Change, index and Being results drive
        /// panel switching and whether closing is allowed.
        /// </summary>
        PanelControler pControler = new PanelControler();

        public MainForm()
        {
            InitializeComponent();
            DevMgrInitState = false;
            CurPanel = (int)PanelType.None;
        }
        /// <summary>
        /// Hides the buttons whose Main...SettingOff setting is 1, then moves the buttons still
        /// visible up into the first slots so no gap is left.
        /// </summary>
        private void moveBtn()
        {
            // Nothing is moved unless at least one button was hidden here.
            bool update = false;
            if (Properties.Settings.Default.MainTouchSettingOff == 1) { TouchSettingBtn.Visible = false; update = true; }
            if (Properties.Settings.Default.MainMouseSettingOff == 1) { MouseSettingBtn.Visible = false; update = true; }
            if (Properties.Settings.Default.MainMonitorSettingOff == 1) { MonitorSettingBtn.Visible = false; update = true; }
            if (update)
            {
                int cnt = 0;
                // ソート＆移動
                bool[] isVisible = new bool[7];
                // One entry per button, in fixed order; adding a button needs both this size and
                // the lists below changed.
                Point[] srcLoc = new Point[7];
                Point[] dstLoc = new Point[7];

                isVisible[cnt] = DeviceAdditionBtn.Visible; srcLoc[cnt] = DeviceAdditionBtn.Location; cnt++;
                isVisible[cnt] = BasicSettingBtn.Visible; srcLoc[cnt] = BasicSettingBtn.Location; cnt++;
                isVisible[cnt] = TouchSettingBtn.Visible; srcLoc[cnt] = TouchSettingBtn.Location; cnt++;
                isVisible[cnt] = MouseSettingBtn.Visible; srcLoc[cnt] = MouseSettingBtn.Location; cnt++;
                isVisible[cnt] = MonitorSettingBtn.Visible; srcLoc[cnt] = MonitorSettingBtn.Location; cnt++;
                isVisible[cnt] = DeviceStateBtn.Visible; srcLoc[cnt] = DeviceStateBtn.Location; cnt++;
                isVisible[cnt] = ToolInfomationBtn.Visible; srcLoc[cnt] = ToolInfomationBtn.Location; cnt++;
                int idx = 0;
                // dstLoc keeps each button's original location, and the k-th visible button takes
                // the original location of button k. With only Touch (slot 2) hidden: i=3 has
                // idx=2, so Mouse gets Touch's old spot, Monitor gets Mouse's, and so on.
                for (int i = 0; i < cnt; i++) { dstLoc[i] = srcLoc[i]; if (isVisible[i]) { srcLoc[i] = dstLoc[idx]; idx++; } }

                cnt = 0;
                // Hidden buttons keep their own location; only visible ones take a compacted slot.
                DeviceAdditionBtn.Location = isVisible[cnt] ? srcLoc[cnt] : DeviceAdditionBtn.Location; cnt++;
                BasicSettingBtn.Location = isVisible[cnt] ? srcLoc[cnt] : BasicSettingBtn.Location; cnt++;
                TouchSettingBtn.Location = isVisible[cnt] ? srcLoc[cnt] : TouchSettingBtn.Location; cnt++;
                MouseSettingBtn.Location = isVisible[cnt] ? srcLoc[cnt] : MouseSettingBtn.Location; cnt++;
                MonitorSettingBtn.Location = isVisible[cnt] ? srcLoc[cnt] : MonitorSettingBtn.Location; cnt++;
                DeviceStateBtn.Location = isVisible[cnt] ? srcLoc[cnt] : DeviceStateBtn.Location; cnt++;
                ToolInfomationBtn.Location = isVisible[cnt] ? srcLoc[cnt] : ToolInfomationBtn.Location; cnt++;
            }
        }
        // -------
        // 管理者権限が取得できていない場合はQuitする
        // -------
        private bool AdministrotrCheck()
        {
            // Returns false and closes the form when the process lacks administrator rights, after
            // warning the user.
            bool state = true;
            if (false == MMILib.Security.UAC.UACControler.IsAdministrator())
            {
                MessageBox.Show(Properties.Resources.UnableToStart_Admin,
                                Properties.Resources.TITLE_Start,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                state = false;
                this.Close();
            }
            return state;
        }
        // -------
        // デバイスマネージャの初期化
        // -------
        private bool DvrMgrInit()
        {
            // A nonzero result is treated as a failure, closes the form and ends start-up.
            if (Unmanaged.UnmanagedControler.exDevMgrInit() != 0)
            {
                this.Close();
                return false;
            }
            // The parent window is handed over only after init succeeded.
            System.Diagnostics.Trace.WriteLine("TRACE: MainForm::MainForm_Load exDevMgrInit OK");
            DevMgrInitState = true;
            MultiMonitorControler.Unmanaged.UnmanagedControler.exDevMgrParentWindow(this.Handle);
            return true;
        }
        // -------
        // デバイスマネージャの終了処理
        // -------
        private void DvrMgrFinish()
        {
            if (DevMgrInitState)
            {
                // Cleared before the unmanaged call, so a second call does nothing.
                DevMgrInitState = false;
                MultiMonitorControler.Unmanaged.UnmanagedControler.exDevMgrFinish();
            }
        }
        // -------
        // アプリケーションの初期化
        // -------
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Any exception during start-up is only traced; the form stays open in whatever state
            // it reached.
            try
            {
                // -------
                // 管理者権限が取得できていない場合はQuitする
                // -------
                System.Diagnostics.Trace.WriteLine("TRACE: MainForm::MainForm_Load() step 1");
                // Each check closes the form itself on failure, so returning here is enough; the
                // order matters because the device manager is started only after both checks pass.
                if (false == this.AdministrotrCheck()) { return; }

                // -------
                // 他のプロセスが動作していないかをチェックする
                // -------
                System.Diagnostics.Trace.WriteLine("TRACE: MainForm::MainForm_Load() step 2");
                if (false == this.CheckOtherProcess()) { return; }

                // -------
                // デバイスマネージャの初期化
                // -------
                System.Diagnostics.Trace.WriteLine("TRACE: MainForm::MainForm_Load() step 3");
                if (false == this.DvrMgrInit()) { return; }
                System.Diagnostics.Trace.WriteLine("TRACE: MainForm::MainForm_Load() step 4");

                // -------
                // SubForm生成
                // -------
                this.AddSubForm();
                System.Diagnostics.Trace.WriteLine("TRACE: MainForm::MainForm_Load() step 5");

                // -------
                // Subフォームの移動
                // -------
                bool isRefresh = pControler.Change(DeviceAdditionBtn.Name, false, false);
                // pControler.index is expected to give back the PanelType number the button was
                // registered with, since ClickButton compares against those values.
                this.ClickButton(pControler.index(DeviceAdditionBtn.Name));
                // The duplication check runs only when Change reports true.
                if (isRefresh)
                {
                    System.Diagnostics.Trace.WriteLine("TRACE: MainForm::MainForm_Load() step 6");
                    // Button_Click builds the same list.
                    int dev_type = MultiMonitorControler.DeviceInfomation.DeviceInfoTypes.DRIVERS_TO_STATUS_LIST;
                    int listType = MultiMonitorControler.DeviceInfomation.DeviceListTypes.STATUS_LIST;
                    int sort = Properties.Settings.Default.StateListSortType;
                    MultiMonitorControler.DeviceInfomation.DeviceListCtl devListCtl =
                        new MultiMonitorControler.DeviceInfomation.DeviceListCtl(null, dev_type, listType, sort);
                    System.Diagnostics.Trace.WriteLine("TRACE: MainForm::MainForm_Load() step 7");
                    CheckDuplication result = new CheckDuplication(this.Text,
                                                                   devListCtl.CheckDuplicationTouchPanel(),
                                                                   devListCtl.CheckDuplicationMonitor(),
                                                                   pControler.MissmatchMonitorID()
                                                                  );
                    // clean is true only if the user agreed and the registry clean-up ran; Change
                    // is then called again with its second argument true.
                    if (result.clean)
                    {
                        // クリーンアップ反映
                        pControler.Change(DeviceAdditionBtn.Name, true, false);
                    }
                }
                // Runs after the first panel is shown, so the hiding and moving of buttons is the
                // last step of a successful load.
                moveBtn();
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: MainForm::MainForm_Load");
            }
        }
        // -------
        // SubFormの初期化
        // -------
        private void AddSubForm()
        {
            try
            {
                // Each sub-form is keyed by its button's Name, which is how Button_Click and
                // Change later find it; only the first two receive this form.
                pControler.add(new DeviceAdditionForm(this), DeviceAdditionBtn.Name, (int)PanelType.DeviceAdditionPanel);
                pControler.add(new BasicSettingForm(this), BasicSettingBtn.Name, (int)PanelType.BasicSettingPanel);
                pControler.add(new TouchSettingForm(), TouchSettingBtn.Name, (int)PanelType.TouchSettingPanel);
                pControler.add(new MouseSettingForm(), MouseSettingBtn.Name, (int)PanelType.MouseSettingPanel);
                pControler.add(new MonitorSettingForm(), MonitorSettingBtn.Name, (int)PanelType.MonitorSettingPanel);
                pControler.add(new DeviceStateForm(), DeviceStateBtn.Name, (int)PanelType.DeviceStatePanel);
                pControler.add(new ToolInfomationForm(), ToolInfomationBtn.Name, (int)PanelType.ToolInfomationPanel);

                // The panels are hosted in panel1 in registration order.
                for (int i = 0; i < pControler.count; i++)
                {
                    panel1.Controls.Add(pControler.panel(i));
                }
            }
            catch
            {
                // A failure while building sub-forms closes the whole window.
                Close();
            }
        }
        private void Button_Click(object sender, EventArgs e)
        {
            // Shared handler for all seven side buttons; the sender's Name selects the sub-form.
            Button selBnt = sender as Button;
            try
            {
                // When Change returns true, the pressed button is highlighted and the same
                // status-list duplication check as at load is run.
                if (pControler.Change(selBnt.Name, false, false))
                {
                    this.ClickButton(pControler.index(selBnt.Name));
                    int dev_type = MultiMonitorControler.DeviceInfomation.DeviceInfoTypes.DRIVERS_TO_STATUS_LIST;
                    int listType = MultiMonitorControler.DeviceInfomation.DeviceListTypes.STATUS_LIST;
                    int sort = Properties.Settings.Default.StateListSortType;
                    MultiMonitorControler.DeviceInfomation.DeviceListCtl devListCtl =
                        new MultiMonitorControler.DeviceInfomation.DeviceListCtl(null, dev_type, listType, sort);
                    // The constructor shows any warnings and may clean the registry; the object
                    // itself is not read here.
                    CheckDuplication result = new CheckDuplication(this.Text,
                                                                   devListCtl.CheckDuplicationTouchPanel(),
                                                                   devListCtl.CheckDuplicationMonitor(),
                                                                   pControler.MissmatchMonitorID()
                                                                  );
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: MainForm::" + selBnt.Name.ToString() + "Click");
            }
        }
        // -------
        // ボタン押下時の動作
        // -------
        private void ClickButton(int pt)
        {
            // Skipped when the panel is already current, so repeated clicks cause no repaint.
            if (this.CurPanel != pt)
            {
                bool Check = false;
                // Exactly one button matches pt and gets the caption colour;
                // UseVisualStyleBackColor must be false for that BackColor to show, and true
                // restores the normal look for the rest.
                Check = ((int)PanelType.DeviceAdditionPanel == pt) ? true : false;
                this.DeviceAdditionBtn.BackColor = Check ? SystemColors.ActiveCaption : SystemColors.Control;
                this.DeviceAdditionBtn.UseVisualStyleBackColor = Check ? false : true;

                Check = ((int)PanelType.BasicSettingPanel == pt) ? true : false;
                this.BasicSettingBtn.BackColor = Check ? SystemColors.ActiveCaption : SystemColors.Control;
                this.BasicSettingBtn.UseVisualStyleBackColor = Check ? false : true;

                Check = ((int)PanelType.TouchSettingPanel == pt) ? true : false;
                this.TouchSettingBtn.BackColor = Check ? SystemColors.ActiveCaption : SystemColors.Control;
                this.TouchSettingBtn.UseVisualStyleBackColor = Check ? false : true;

                Check = ((int)PanelType.MouseSettingPanel == pt) ? true : false;
                this.MouseSettingBtn.BackColor = Check ? SystemColors.ActiveCaption : SystemColors.Control;
                this.MouseSettingBtn.UseVisualStyleBackColor = Check ? false : true;

                Check = ((int)PanelType.MonitorSettingPanel == pt) ? true : false;
                this.MonitorSettingBtn.BackColor = Check ? SystemColors.ActiveCaption : SystemColors.Control;
                this.MonitorSettingBtn.UseVisualStyleBackColor = Check ? false : true;

                Check = ((int)PanelType.DeviceStatePanel == pt) ? true : false;
                this.DeviceStateBtn.BackColor = Check ? SystemColors.ActiveCaption : SystemColors.Control;
                this.DeviceStateBtn.UseVisualStyleBackColor = Check ? false : true;

                Check = ((int)PanelType.ToolInfomationPanel == pt) ? true : false;
                this.ToolInfomationBtn.BackColor = Check ? SystemColors.ActiveCaption : SystemColors.Control;
                this.ToolInfomationBtn.UseVisualStyleBackColor = Check ? false : true;

                // Stored last so the next call can tell whether anything changed.
                this.CurPanel = pt;
            }
        }
        // -------
        // アプリケーション終了
        // -------
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("TRACE: MainForm::MainForm_FormClosing");
            // While pControler.Being is true the close request is cancelled and the window stays
            // open.
            if (pControler.Being)
            {
                e.Cancel = true;
                return;
            }
        }

        // -------
        // ユーザ情報参照ディレクトリ内の.regファイルを削除する
        // -------
        private void DeleteRefFolodrs()
        {
            // getRegPath supplies the folder whose "reg" files are listed.
            MultiMonitorControler.AppInformation.AppInfo appInfo = new MultiMonitorControler.AppInformation.AppInfo();
            
            // すべてのファイルを削除
            String regFolder = appInfo.getRegPath;
            MultiMonitorControler.FileInfomation.FileList fileList =
                new MultiMonitorControler.FileInfomation.FileList(regFolder, "reg");
            for (int i = 0; i < fileList.getNumber(); i++)
            {
                // ファイル削除
                System.Diagnostics.Trace.WriteLine("TRACE: MainForm:: MainForm_FormClosed() delete " + fileList.getFileName(i));
                // Each listed file is handled by constructing a FileDelete on its full path,
                // joined with a backslash; the object is not used further.
                MultiMonitorControler.FileControler.FileDelete fileDelete =
                    new MultiMonitorControler.FileControler.FileDelete(regFolder + "\\" + fileList.getFileName(i));
            }
        }

        // -------
        // デバイスマネージャの終了処理
        // -------
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("TRACE: MainForm:: MainForm_FormClosed()");
            // Both steps share one try, so an exception while deleting the files skips
            // DvrMgrFinish.
            try
            {
                this.DeleteRefFolodrs();
                this.DvrMgrFinish();
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: MainForm:: MainForm_FormClosed()");
            }
        }
        // -------
        // 他のプロセスのチェック
        // -------
        private bool CheckOtherProcess()
        {
            // Starts false, so an exception in the check also counts as failure.
            bool state = false;
            try
            {
                MultiMonitorControler.ProcessControler.OtherProcess process =
                    new MultiMonitorControler.ProcessControler.OtherProcess();
                if (process.getOtherProcess())
                {
                    MessageBox.Show(Properties.Resources.AlreadyStarted,
                                    Properties.Resources.TITLE_Start,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // When another instance is found, the user is told and ChangePrevProcess is
                    // called on it; this instance then closes.
                    process.ChangePrevProcess();
                }
                else
                {
                    state = true;
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: MainForm::CheckOtherProcess");
            }
            finally
            {
                // Runs on every failure path, exceptions included, so the caller only needs the
                // return value.
                if (false == state)
                {
                    this.Close();
                }
            }
            return state;
        }
    }

    /// <summary>
    /// Reports duplicates found in the device list, asking the user before clearing touch-screen
    /// registry data; all the work happens in the constructor.
    /// </summary>
    public class CheckDuplication
    {
        public bool result { get; set; }
        public bool clean { get; set; }
        public CheckDuplication(string title, bool touch, bool monitor, bool monitorId)
        {
            // result stays true unless a touch duplicate was reported; clean becomes true only
            // after the clean-up ran.
            result = true;
            clean = false;
            System.Diagnostics.Trace.WriteLine("TRACE: ---------------------------------------");
            System.Diagnostics.Trace.WriteLine("TRACE: CheckDuplication() ");
            System.Diagnostics.Trace.WriteLine("TRACE:   title=" + title);
            System.Diagnostics.Trace.WriteLine("TRACE:   touch=" + touch.ToString());
            System.Diagnostics.Trace.WriteLine("TRACE:   monitor=" + monitor.ToString());
            System.Diagnostics.Trace.WriteLine("TRACE:   monitorId=" + monitorId.ToString());
            System.Diagnostics.Trace.WriteLine("TRACE: ---------------------------------------");
            // A monitor ID mismatch only warns; it changes neither result nor clean. The monitor
            // argument is only traced.
            if (monitorId)
            {
                string msgText = "";    // 「表示メッセージ列挙」参照
                msgText += Properties.Resources.TheDuplicatedTouchScreenHasDifferentMonitorIDs + "\n";
                msgText += "\n";
                msgText += Properties.Resources.ConfigureMonitorIDAgainOrPerformRegistry  + "\n";
                System.Windows.Forms.MessageBox.Show(msgText,
                                                    title,
                                                    System.Windows.Forms.MessageBoxButtons.OK,
                                                    System.Windows.Forms.MessageBoxIcon.Warning);
            }
            // The touch message asks Yes/No; on Yes exCleanDigimon runs and a restart notice
            // follows.
            if (touch)
            {
                string msgText = "";    // 「表示メッセージ列挙」参照
                msgText += Properties.Resources.RegistryOfTouchScreenIsDuplicated + "\n";
                msgText += Properties.Resources.TheResgitryDataWilBeCleared + "\n";
                msgText += "\n";
                msgText += Properties.Resources.PerformSetupFromTablePCSettingAfterPCIsRestarted  + "\n";
                if (System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(msgText,
                                                                                                    title,
                                                                                                    System.Windows.Forms.MessageBoxButtons.YesNo,
                                                                                                    System.Windows.Forms.MessageBoxIcon.Warning))
                {
                    Unmanaged.UnmanagedControler.exCleanDigimon();
                    clean = true;

                    msgText = Properties.Resources.PleaseRestartThePC + "\n";
                    System.Windows.Forms.MessageBox.Show(msgText,
                                                        title,
                                                        System.Windows.Forms.MessageBoxButtons.OK,
                                                        System.Windows.Forms.MessageBoxIcon.Information);
                }
                // Set for any touch duplicate, whichever answer the user gave.
                result = false;
            }
        }
    }
}
