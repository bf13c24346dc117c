/*
 * Lists the devices that have both a monitor device name and a monitor-type registry entry, and
 * runs calibration, confirmation or reset for the one chosen. FormShow fills the combo box and a
 * parallel cbDataIndex that maps each combo position to its dlCtl index, which every later lookup
 * uses. updateResetBtnEnabled reads the chosen device's registry entries to enable reset and
 * confirm; it runs after loading, after calibration or reset, and on each user selection. The
 * button and checkbox handlers return early while getFormState is true, otherwise raise
 * setFormState and lower it in finally. Two buttons open the Tablet PC control panel.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using MultiMonitorControler.Properties;
using MultiMonitorControler;
using MultiMonitorControler.RegstryAccess;


namespace MultiMonitorControler
{
    /// <summary>
    /// 位置調整－設定ダイアログフォーム
    /// </summary>
    public partial class TouchSettingForm : Panels.BaseForm
    {
        /// <summary>モニター配置</summary>
        private DeviceInfomation.DeviceListCtl dlCtl;
        /// <summary>Combo BOX のデータ数</summary>
        private int cbDataNum;
        /// <summary>Combo BOX のデータ</summary>
        private string[] cbDataDD;
        /// <summary>Combo BOX の参照用のデータリスト</summary>
        private int[] cbDataIndex;

        #region コンストラクタ
        /// <summary>
        /// Touch調整－設定ダイアログフォームのコンストラクタ
        /// </summary>
        public TouchSettingForm()
        {
            InitializeComponent();
            base.initialization(this);
        }
        #endregion

        #region 表示Formの設定
        /// <summary>
        /// Fromの内容を表示する
        /// </summary>
        /// <returns>結果</returns>
        public override bool FormShow()
        {
            // setFormState stays raised for the whole load and is lowered in finally, even when
            // loading throws.
            this.setFormState = true;

            try
            {
                //モニター一覧情報の格納
                dlCtl = new DeviceInfomation.DeviceListCtl(null, DeviceInfomation.DeviceInfoTypes.DRIVERS_TO_STATUS_LIST, DeviceInfomation.DeviceListTypes.DEVICE_LIST, Settings.Default.StateListSortType);
                //エントリー数の格納
                int itemNum = dlCtl.GetEntryListNum();
                // 初期設定
                this.cbDataNum = 0;
                // Arrays are sized for every entry, with a minimum of one so that the placeholder
                // at index 0 always has a slot when the list is empty.
                this.cbDataDD = new string[((0 < itemNum) ? itemNum : 1)];
                this.cbDataIndex = new int[((0 < itemNum) ? itemNum : 1)];

                // cbDataDD[1] + NULL で作る
                this.cbDataDD[0] = Resources.ThereIsNoAppropriateDriver;
                // The placeholder is overwritten by the first matching entry; if nothing matches,
                // it stays at index 0.
                this.cbDataIndex[0] = 0;
                if (0 < itemNum)
                {
                    // MonitroEntry only
                    int[] monitorEntry = new int[] { (int)DriverRegAccessParts.Key_TypeEnum.MonitorEntry };
                    for (int cnt = 0; cnt < itemNum; cnt++)
                    {
                        // モニター名　がある　場合にダウンロードは有効にする
                        string nam = dlCtl.getIndexToMonitorDeviceName(cnt);
                        // Entries without a monitor device name are skipped before the registry is
                        // opened.
                        if (0 < nam.Length)
                        {
                            DriverRegAccessParts regParts = new DriverRegAccessParts(dlCtl.getIndexToInstId(cnt));
                            //レジストリにエントリーされている種類を取得
                            int kind = regParts.FindPartsType(monitorEntry);
                            // Only entries whose registry reports the monitor part type are
                            // offered. Example: with 5 entries where 1 and 3 qualify, cbDataDD
                            // gets their strings at 0 and 1, and cbDataIndex becomes {1, 3, 0, 0,
                            // 0}.
                            if (monitorEntry[0] == kind)
                            {
                                this.cbDataDD[cbDataNum] = dlCtl.GetEntryListStr(cnt);
                                this.cbDataIndex[cbDataNum] = cnt;
                                cbDataNum++;
                            }
                        }
                    }
                }

                //コンボボックスに設定するNULLのInstIDのキーをクリア
                if (0 < this.cbDataNum)
                {
                    // Trimming to cbDataNum items leaves only the matches for the combo box.
                    // cbDataIndex is not trimmed; only its first cbDataNum slots are ever read
                    // through combo positions. When nothing matched, the untrimmed array is bound
                    // as it is.
                    string[] workItem = new string[this.cbDataNum];
                    for (int c = 0; c < this.cbDataNum; c++)
                    {
                        workItem[c] = this.cbDataDD[c];
                    }
                    this.cbDataDD = workItem;
                }
                // cbDataDD[x] + NULL で作る END

                this.comboBox1.DataSource = this.cbDataDD;
                // With no match, the combo box and the calibration group are disabled, leaving
                // only the control-panel buttons usable.
                this.comboBox1.Enabled = (0 < this.cbDataNum) ? true : false;
                this.groupBox3.Enabled = (0 < this.cbDataNum) ? true : false;
                this.CablibrationMessageLabel.Enabled = (0 < this.cbDataNum) ? true : false;
                this.CalibrationExecuteBtn.Enabled = (0 < this.cbDataNum) ? true : false;
                this.CalibrationResetBtn.Enabled = (0 < this.cbDataNum) ? true : false;
                Trace.WriteLine("TRACE: TouchSettingForm::FormShow() call updateResetBtnEnabled()");
                // Runs last so that the reset and confirm buttons end up following the selected
                // device's registry entries rather than the blanket setting above.
                updateResetBtnEnabled();
            }
            catch
            {
                // A failure while loading leaves the controls as far as they had been set;
                // FormShow still returns true.
                Trace.WriteLine("CATCH: TouchSettingForm::FormShow");
            }
            finally
            {
                this.setFormState = false;
            }

            return true;
        }
        #endregion

        #region コントロールの使用可否

        /// <summary>
        /// リセットボタンの使用可否を設定する
        /// </summary>
        private void updateResetBtnEnabled()
        {
            Trace.WriteLine("TRACE: TouchSettingForm::updateResetBtnEnabled() in");
            try
            {
                // Both buttons default to disabled, which is what they get when nothing is
                // selected or there are no matches, even though the placeholder may be selected.
                bool ResetBtnEna = false;
                bool ConfirmBtnEna = false;
                int selectIndex = this.comboBox1.SelectedIndex;
                if ((0 <= selectIndex) && (0 < this.cbDataNum))
                {
                    // レジストリのinstID取得
                    string inId = dlCtl.getIndexToInstId(cbDataIndex[selectIndex]);

                    // レジストリアクセス
                    Trace.WriteLine("TRACE: TouchSettingForm::updateResetBtnEnabled() step 1");
                    DriverRegAccessParts regParts = new DriverRegAccessParts(inId);
                    
                    // ResetBtn
                    Trace.WriteLine("TRACE: TouchSettingForm::updateResetBtnEnabled() step 2");
                    // Reset is usable only when AdjustmentEntry is positive.
                    ResetBtnEna = (0 < regParts.AdjustmentEntry) ? true : false;
                    
                    // ConfirmBtn
                    Trace.WriteLine("TRACE: TouchSettingForm::updateResetBtnEnabled() step 3");
                    ConfirmBtnEna = true;
                    // Confirm needs both the correction check and the ideal check to pass; either
                    // one failing turns it off.
                    ConfirmBtnEna = (regParts.CorrectionEntryCheck()) ? ConfirmBtnEna : false;
                    Trace.WriteLine("TRACE: TouchSettingForm::updateResetBtnEnabled() step 4");
                    ConfirmBtnEna = (regParts.IdealEntryCheck()) ? ConfirmBtnEna : false;
                }
                // The assignments come last, so an exception while reading the registry leaves
                // both buttons in their previous state.
                this.CalibrationResetBtn.Enabled = ResetBtnEna;
                Trace.WriteLine("TRACE: TouchSettingForm::updateResetBtnEnabled() ResetBtn.Enabled = " + ResetBtnEna.ToString());
                this.CalibrationConfirmBtn.Enabled = ConfirmBtnEna;
                Trace.WriteLine("TRACE: TouchSettingForm::updateResetBtnEnabled() ConfirmBtn.Enabled = " + ConfirmBtnEna.ToString());
            }
            catch
            {
                Trace.WriteLine("CATCH: TouchSettingForm::updateResetBtnEnabled()");
            }
        }
        #endregion

        #region コントロールのイベント

        /// <summary>
        /// タブレットPC設定ボタン押下時の挙動
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void TabbletPCBtn_Click(object sender, EventArgs e)
        {
            // Ignored while getFormState is true; the flag raised below is lowered in finally even
            // if launching throws.
            if (true == this.getFormState)
            {
                return;
            }

            this.setFormState = true;
            try
            {
                // Opens the Tablet PC control panel applet with a resource argument;
                // ExecuteApplication reports launch errors itself.
                ExecuteApplication("TabletPC.cpl", Resources.OPEN_TabletPCSetttings);
            }
            catch
            {
                Trace.WriteLine("CATCH: TouchSettingForm::TabbletPCBtn_Click");
            }
            finally
            {
                this.setFormState = false;
            }
            
        }
        /// <summary>
        /// ペンとタッチの設定ボタン押下時の挙動
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void PenAndTouchBtn_Click(object sender, EventArgs e)
        {
            if (true == this.getFormState)
            {
                return;
            }
            this.setFormState = true;
            try
            {
                // Same applet as the Tablet PC button, with a different argument.
                ExecuteApplication("TabletPC.cpl", Resources.OPEN_PenAndTouch);
            }
            catch
            {
                Trace.WriteLine("CATCH: TouchSettingForm::PenAndTouchBtn_Click");
            }
            finally
            {
                this.setFormState = false;
            }
        }

        /// <summary>
        /// Calibration実行ボタン押下時の挙動
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void CalibrationExecuteBtn_Click(object sender, EventArgs e)
        {
            if (true == this.getFormState)
            {
                return;
            }
            this.setFormState = true;
            // Besides the state flag, the whole form is disabled during calibration and enabled
            // again in finally.
            this.setFormEnabled = false;
            try
            {
                CalibrationEntryProc();
                Trace.WriteLine("TRACE: TouchSettingForm::CalibrationExecuteBtn_Click() call updateResetBtnEnabled()");
                // Refreshed after calibration so that reset and confirm follow the registry
                // entries as they now stand.
                updateResetBtnEnabled();               
            }
            catch
            {
                Trace.WriteLine("CATCH: TouchSettingForm::CalibrationExecuteBtn_Click");
            }
            finally
            {
                this.setFormState = false;
                this.setFormEnabled = true;
            }
        }

        /// <summary>
        /// confirm実行ボタン押下時の挙動
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void CalibrationConfirmBtn_Click(object sender, EventArgs e)
        {
            if (true == this.getFormState)
            {
                return;
            }
            this.setFormState = true;
            // Confirmation also disables the form, but it does not refresh the buttons afterwards.
            this.setFormEnabled = false;
            try
            {
                CalibrationConfirmProc();
            }
            catch
            {
                Trace.WriteLine("CATCH: TouchSettingForm::CalibrationConfirmBtn_Click");
            }
            finally
            {
                this.setFormState = false;
                this.setFormEnabled = true;
            }
        }

        /// <summary>
        /// Calibrationの内容をリセットボックスの押下時の挙動
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void CalibrationResetBtn_Click(object sender, EventArgs e)
        {
            if (true == this.getFormState)
            {
                return;
            }
            // Reset keeps the form enabled; its Yes/No prompt is modal.
            this.setFormState = true;
            try
            {
                CalibrationResetProc();
                Trace.WriteLine("TRACE: TouchSettingForm::CalibrationResetBtn_Click() call updateResetBtnEnabled()");
                updateResetBtnEnabled();
            }
            catch
            {
                Trace.WriteLine("CATCH: TouchSettingForm::CalibrationResetBtn_Click");
            }
            finally
            {
                this.setFormState = false;
            }
        }

        private void comboBox1_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted is raised only for a user's choice, not when DataSource is
            // assigned in FormShow, so this refresh does not run during loading; it has no
            // getFormState guard.
            Trace.WriteLine("TRACE: TouchSettingForm::comboBox1_SelectionChangeCommitted");           
            Trace.WriteLine("TRACE: TouchSettingForm::comboBox1_SelectionChangeCommitted() call updateResetBtnEnabled()");
            updateResetBtnEnabled();
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {            
        }

        private void EPRomWriteCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Under the same guard as the buttons, this handler only traces the new Checked value.
            if (true == this.getFormState)
            {
                return;
            }

            this.setFormState = true;
            try
            {
                Trace.WriteLine("TRACE: TouchSettingForm::EPRomWriteCheckBox_CheckedChanged " + EPRomWriteCheckBox.Checked.ToString());
            }
            catch
            {
                Trace.WriteLine("CATCH: TouchSettingForm::EPRomWriteCheckBox_CheckedChanged");
            }
            finally
            {
                this.setFormState = false;
            }
        }

        #endregion

        #region その他メンバ

        /// <summary>
        /// アプリケーションの実行
        /// </summary>
        /// <param name="FileName">ファイル名（パス含む）</param>
        /// <param name="Arguments">実行時引数</param>
        private void ExecuteApplication(string FileName, string Arguments)
        {
            // After NewProcess is created, only its error flags are checked, in a fixed order:
            // access denied, file not found, then any other failure. The first flag that is set
            // shows one error message naming Arguments and returns, so at most one message
            // appears.
            ProcessControler.NewProcess newProcess = new ProcessControler.NewProcess(FileName, Arguments);

            // アクセスの権限の問題
            if (newProcess.getErrorAccessDenied)
            {
                // エラーメッセージを表示する
                string Message = "";
                Message = Resources.UnableToStart + " [" + Arguments + "] ";
                MessageBox.Show(Message, Resources.TITLE_BasicSetting, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // ファイルが見つからない場合
            if (newProcess.getErrorFileNotFound)
            {
                // エラーメッセージを表示する
                string Message = "";
                Message = "[" + Arguments + "] " + Resources.DoesNotExist;
                MessageBox.Show(Message, Resources.TITLE_BasicSetting, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // その他
            if (newProcess.getErrorOther)
            {
                // エラーメッセージを表示する
                string Message = "";
                Message = Resources.FailedToStart + " [" + Arguments + "] ";
                MessageBox.Show(Message, Resources.TITLE_BasicSetting, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// CalibrationEntryとconfirmのStep1
        /// </summary>
        /// <param name="_displayDevName">ディスプレイ デバイス名</param>
        /// <param name="_displayOrientation">ディスプレイの方向</param>
        /// <param name="_regKey">レジストリキー</param>
        private bool CalibrationEntryStep1(ref string _displayDevName, ref int _displayOrientation, ref string _regKey)
        {
            // Fills the three outputs for the selected device. It returns true only when there is
            // at least one match, a selection, a non-empty monitor device name and a non-empty
            // instance ID; the outputs may already be partly filled when it returns false.
            // Orientation is passed on without checks.
            int selectIndex = this.comboBox1.SelectedIndex;
            try
            {
                if (0 >= this.cbDataNum)
                {
                    Trace.WriteLine("TRACE: TouchSettingForm::CalibrationEntryStep1() cbDataNum=" + this.cbDataNum.ToString());
                    return false;
                }
                if (0 > selectIndex)
                {
                    Trace.WriteLine("TRACE: TouchSettingForm::CalibrationEntryStep1() select=" + selectIndex.ToString());
                    return false;
                }
                // ディスプレイデバイス名の取得
                _displayDevName = dlCtl.getIndexToMonitorDeviceName(cbDataIndex[selectIndex]);
                if (0 >= _displayDevName.Length)
                {
                    Trace.WriteLine("TRACE: TouchSettingForm::CalibrationEntryStep1() _displayDevName=" + _displayDevName);
                    return false;
                }
                // ディスプレイの方向
                _displayOrientation = dlCtl.getIndexToMonitorOrientation(cbDataIndex[selectIndex]);
                // レジストリのInstID取り出し
                _regKey = dlCtl.getIndexToInstId(cbDataIndex[selectIndex]);
                if (0 >= _regKey.Length)
                {
                    Trace.WriteLine("TRACE: TouchSettingForm::CalibrationEntryStep1() _regKey=" + _regKey);
                    return false;
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: TouchSettingForm::CalibrationEntryProc()");
                // Setting -1 makes the check after the catch return false. A run without an
                // exception always reaches that check with selectIndex at 0 or more, since
                // negative values returned earlier.
                selectIndex = -1;
            }
            if (0 > selectIndex) 
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Calibration実行ボタン押下時の処理本体
        /// </summary>
        private void CalibrationEntryProc()
        {
            string displayDevName = "";
            int displayOrientation = 0;
            string regKey = "";

            if (false == CalibrationEntryStep1(ref displayDevName, ref displayOrientation, ref regKey))
            {
                return;
            }
            // Calibration実行
            Calibration.CalibrationMain calibrationMain = new Calibration.CalibrationMain(regKey, false, displayDevName, displayOrientation);
            // Close below runs whether or not Entry succeeds.
            if (calibrationMain.Entry())
            {
                int pno = 0;
                // Each pass calls Start and then Confirm with the current pno. A failed Confirm
                // repeats with the next number only when the user asked to retry and did not
                // cancel; any other outcome ends the loop, including a successful Confirm or Start
                // returning false.
                while (calibrationMain.Start(pno))
                {
                    // UserRetryが設置された時

                    if ((false == calibrationMain.Confirm(pno))
                        && (false == calibrationMain.UserCancel)
                        && calibrationMain.UserRetry
                        )
                    {
                        pno++;
                        // In the default unchecked context, incrementing past int.MaxValue wraps
                        // to a negative number, which is reset to 1 rather than 0.
                        pno = (0 > pno) ? 1 : pno;
                        continue;
                    }
                    break;
                }
            }

            // Calibration終了
            calibrationMain.Close();
            calibrationMain = null;
            Misc.ActivateMainForm();
        }

        /// <summary>
        /// confirm実行ボタン押下時の処理本体
        /// </summary>
        private void CalibrationConfirmProc()
        {
            string displayDevName = "";
            int displayOrientation = 0;
            string regKey = "";

            if (false == CalibrationEntryStep1(ref displayDevName, ref displayOrientation, ref regKey))
            {
                return;
            }

            // Calibration実行
            Calibration.CalibrationMain calibrationMain = new Calibration.CalibrationMain(regKey, false, displayDevName, displayOrientation);
            // Confirmation is a single call, without the retry loop of CalibrationEntryProc.
            calibrationMain.ConfirmEntry();
            // Calibration終了
            calibrationMain.Close();
            calibrationMain = null;
            Misc.ActivateMainForm();
        }

        /// <summary>
        /// Calibrationの内容をリセットボックスの押下時の処理本体
        /// </summary>
        private void CalibrationResetProc()
        {
            // Same selection checks as CalibrationEntryStep1, but no monitor name or orientation
            // is needed; the user must answer Yes before CalibrationMain is created.
            int selectIndex = this.comboBox1.SelectedIndex;
            if (0 >= this.cbDataNum)
            {
                return;
            }
            if (0 > selectIndex)
            {
                return;
            }
            // 確認メッセージ
            if (DialogResult.No == MessageBox.Show(Resources.CalibrationResetQuery, Resources.TITLE_Caribration, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                return;
            }

            // レジストリのinstID取得
            string inId = dlCtl.getIndexToInstId(cbDataIndex[selectIndex]);

            // Calibration実行
            Calibration.CalibrationMain calibrationMain = new Calibration.CalibrationMain(inId, false, "", 0);
            calibrationMain.Reset();

            // Calibration終了
            calibrationMain.Close();
            calibrationMain = null;
        }
        #endregion
    }
}
