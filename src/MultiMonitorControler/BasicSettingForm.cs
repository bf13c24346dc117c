/*
 * Lets the user pick a touch device driver and edit its mirror (X, Y) and rotation settings,
 * register a configuration file for it, and open one fixed file. CombboxUpdate fills comboBox1
 * from a DeviceListCtl driver list, and update() loads the selected driver's registry values into
 * the check boxes and radio buttons. The handlers write each change to the registry through
 * DriverRegAccessParts and then send it to the device through TouchDevice. The now* fields cache
 * the last values read or written, so a handler acts only on a real change. Each handler returns
 * early while getFormState is true and sets setFormState around its own work, so control changes
 * made while filling the form are skipped.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using MultiMonitorControler.AppInformation;
using MultiMonitorControler.DeviceInfomation;
using MultiMonitorControler.ProcessControler;
using MultiMonitorControler.RegstryAccess;
using Calibration.DriverCommunication;
using MultiMonitorControler.Properties;

namespace MultiMonitorControler
{
    ///------------------------------------------------------------------------
    /// <summary>
    ///   デバイスドライバー用の基本設定フォームクラス</summary>
    ///------------------------------------------------------------------------
    public class BasicSettingForm : Panels.BaseForm
    {
        /// <summary>
        /// 起動ファイルパス
        /// </summary>
        private string filePath;
        /// <summary>
        /// デバイスリスト
        /// </summary>
        private DeviceListCtl dlCtl;
        /// <summary>
        /// コンボボックスデータ数
        /// </summary>
        private int cbDataNum;
        /// <summary>
        /// コンボボックスデータ
        /// </summary>
        private string[] cbDataDD;
        /// <summary>
        /// コンボボックス内デバイスリスト位置
        /// </summary>
        private int[] cbDataIndex;
        /// <summary>
        /// 選択レジストリキー
        /// </summary>
        private string cbCurRegKey;
        /// <summary>
        /// 最後に保存した鏡反転(X)
        /// </summary>
        private bool nowInvertedX;
        /// <summary>
        /// 最後に保存した鏡反転(Y)
        /// </summary>
        private bool nowInvertedY;
        /// <summary>
        /// 最後に保存した回転
        /// </summary>
        private int nowRotation = -1;
        /// <summary>
        /// コンフィグファイル
        /// </summary>
        private RegisterConfigFile ConfigFile;

        /// <summary>
        /// Designer component container; Dispose releases it only when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label label1;
        private GroupBox groupBox1;
        private Button ExplorerBtn;
        private Label label2;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private Label label6;
        private Label label5;
        private Label label3;
        private Label DriverSelectLabel;
        private CheckBox checkBox2;
        private CheckBox checkBox1;
        private RadioButton radioButton4;
        private RadioButton radioButton3;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        /// <summary>
        /// Driver drop-down; its position maps through cbDataIndex to a DeviceListCtl entry index,
        /// and SelectionChangeCommitted is raised by user selection, not by assigning SelectedIndex
        /// in code.
        /// </summary>
        private ComboBox comboBox1;
        private GroupBox ConfigGroupBox;
        private Button RegisterButton;
        /// <summary>
        /// Filled by RegisterConfigFile.ToComboBox in update(); RegisterButton_Click passes its
        /// SelectedIndex to ConfigFile.Entry.
        /// </summary>
        private ComboBox ConfigComboBox;

        /// <summary>
        /// リソースの後始末
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true、マネージ リソースを破棄しない場合は false</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null if the designer added none, so the null check is needed before
            // disposing it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasicSettingForm));
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ExplorerBtn = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ConfigGroupBox = new System.Windows.Forms.GroupBox();
            this.RegisterButton = new System.Windows.Forms.Button();
            this.ConfigComboBox = new System.Windows.Forms.ComboBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.DriverSelectLabel = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.ConfigGroupBox.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.ExplorerBtn);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ExplorerBtn
            // 
            resources.ApplyResources(this.ExplorerBtn, "ExplorerBtn");
            this.ExplorerBtn.Name = "ExplorerBtn";
            this.ExplorerBtn.UseVisualStyleBackColor = true;
            this.ExplorerBtn.Click += new System.EventHandler(this.ExplorerBtn_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ConfigGroupBox);
            this.groupBox2.Controls.Add(this.comboBox1);
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Controls.Add(this.DriverSelectLabel);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // ConfigGroupBox
            // 
            this.ConfigGroupBox.Controls.Add(this.RegisterButton);
            this.ConfigGroupBox.Controls.Add(this.ConfigComboBox);
            resources.ApplyResources(this.ConfigGroupBox, "ConfigGroupBox");
            this.ConfigGroupBox.Name = "ConfigGroupBox";
            this.ConfigGroupBox.TabStop = false;
            // 
            // RegisterButton
            // 
            resources.ApplyResources(this.RegisterButton, "RegisterButton");
            this.RegisterButton.Name = "RegisterButton";
            this.RegisterButton.UseVisualStyleBackColor = true;
            this.RegisterButton.Click += new System.EventHandler(this.RegisterButton_Click);
            // 
            // ConfigComboBox
            // 
            this.ConfigComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ConfigComboBox, "ConfigComboBox");
            this.ConfigComboBox.FormattingEnabled = true;
            this.ConfigComboBox.Name = "ConfigComboBox";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.SelectionChangeCommitted += new System.EventHandler(this.comboBox1_SelectionChangeCommitted);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioButton4);
            this.groupBox3.Controls.Add(this.radioButton3);
            this.groupBox3.Controls.Add(this.radioButton2);
            this.groupBox3.Controls.Add(this.radioButton1);
            this.groupBox3.Controls.Add(this.checkBox2);
            this.groupBox3.Controls.Add(this.checkBox1);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.label3);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // radioButton4
            // 
            resources.ApplyResources(this.radioButton4, "radioButton4");
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.TabStop = true;
            this.radioButton4.UseVisualStyleBackColor = true;
            this.radioButton4.CheckedChanged += new System.EventHandler(this.radioButton4_CheckedChanged);
            // 
            // radioButton3
            // 
            resources.ApplyResources(this.radioButton3, "radioButton3");
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.TabStop = true;
            this.radioButton3.UseVisualStyleBackColor = true;
            this.radioButton3.CheckedChanged += new System.EventHandler(this.radioButton3_CheckedChanged);
            // 
            // radioButton2
            // 
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.TabStop = true;
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // radioButton1
            // 
            resources.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.TabStop = true;
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // checkBox2
            // 
            resources.ApplyResources(this.checkBox2, "checkBox2");
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // DriverSelectLabel
            // 
            resources.ApplyResources(this.DriverSelectLabel, "DriverSelectLabel");
            this.DriverSelectLabel.Name = "DriverSelectLabel";
            // 
            // BasicSettingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BasicSettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.BasicSettingForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ConfigGroupBox.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #region コンストラクタ
        //-------- コンストラクタ --------

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="owner">親フォーム</param>
        public BasicSettingForm(IWin32Window owner)
        {
            // Controls must exist before initialization(this) and before the visibility changes
            // below touch them.
            InitializeComponent();
            initialization(this);
            //ファイルオフ状態
            if (Settings.Default.BasicSettingFileOff != 0)
            {
                // A nonzero BasicSettingFileOff hides the whole file-launch group; its label and
                // button are also hidden one by one.
                groupBox1.Visible = false;
                label1.Visible = false;
                label2.Visible = false;
                ExplorerBtn.Visible = false;
            }
        }
        #endregion

        #region エントリー
        //-------- エントリー -------
        
        /// <summary>
        /// 表示<br/>
        /// フォーム起動時の設定
        /// </summary>
        /// <returns>true: 正常終了　false: 異常終了</returns>
        public override bool FormShow()
        {
            // Held true for the whole refresh, so the CheckedChanged events that update() raises
            // return at their guards and write nothing to the registry or device.
            setFormState = true;
            try
            {
                // An empty key means no earlier driver matches, so CombboxUpdate selects the first
                // entry; the cached mirror and rotation values are reset to defaults before
                // update() reloads them.
                cbCurRegKey = "";
                nowInvertedX = false;
                nowInvertedY = false;
                nowRotation = 0;
                CombboxUpdate(cbCurRegKey);
            }
            catch
            {
                Trace.WriteLine("CATCH: BasicSettingForm::FormShow");
            }
            finally
            {
                setFormState = false;
            }
            // Returns true even when the refresh threw; the failure is only traced.
            return true;
        }
        #endregion

        #region コンボボックス更新
        //-------- コンボボックス更新 --------

        /// <summary>
        /// コンボボックス更新
        /// </summary>
        /// <param name="_selectKey">選択キー</param>
        private void CombboxUpdate(string _selectKey)
        {
            // Stays -1 unless an entry's instance ID matches _selectKey; -1 then falls back to the
            // first entry.
            int index = -1;

            //コンボボックス用の値を取得
            dlCtl = new DeviceListCtl(null, DeviceInfoTypes.DRIVERS_TO_STATUS_LIST, DeviceListTypes.DEVICE_LIST, Settings.Default.StateListSortType);
            // dlCtl is rebuilt on every call, replacing the earlier list; later getIndexToInstId
            // lookups and cbDataIndex refer to this new list, sorted by the StateListSortType
            // setting.
            int num = dlCtl.GetEntryListNum();
            if (0 < num)
            {
                //データを取得できた
                cbDataNum = 0;
                // Both arrays are sized to the full entry count; cbDataIndex[k] holds the device
                // list index shown at combo position k.
                cbDataDD = new string[num];
                cbDataIndex = new int[num];
                for (int i = 0; i < num; i++)
                {
                    cbDataDD[cbDataNum] = dlCtl.GetEntryListStr(i);
                    cbDataIndex[cbDataNum] = i;
                    cbDataNum++;
                    // An empty _selectKey skips matching, so no earlier selection is restored.
                    if (0 < _selectKey.Length)
                    {
                        // '#' in the key is turned into '\' before comparing with the instance ID;
                        // for example "A#B" is compared as "A\B".
                        string _cbKey = _selectKey.Replace('#', '\\');
                        // The loop does not stop on a match, so with duplicate matching IDs the
                        // last one found becomes the selection.
                        if (Misc.CompareStringToUpper(_cbKey, dlCtl.getIndexToInstId(i)))
                        {
                            //以前に選択していたキー
                            index = cbDataNum - 1;
                        }
                    }
                }
                // Copies the first cbDataNum names into an array of exactly that length before it
                // becomes the DataSource.
                if (0 < cbDataNum)
                {
                    //使用分だけに変更
                    string[] _cbDataDD = new string[cbDataNum];
                    for (int i = 0; i < cbDataNum; i++)
                        _cbDataDD[i] = cbDataDD[i];
                    cbDataDD = _cbDataDD;
                }
            }
            else
            {
                //データを取得できなかった
                cbDataNum = 0;
                // With no drivers, one placeholder message is shown, but cbDataNum stays 0, so the
                // combo and every setting control are disabled and update() is not called.
                cbDataDD = new string[1];
                cbDataIndex = new int[1];
                cbDataDD[0] = Resources.ThereIsNoAppropriateDriver;
                // Index 0 here points at no real entry; every caller checks cbDataNum before using
                // cbDataIndex.
                cbDataIndex[0] = 0;
            }

            //コンボボックス更新
            comboBox1.DataSource = cbDataDD;
            // Setting DataSource has replaced the list items; the combo is enabled only when at
            // least one real driver was found.
            comboBox1.Enabled = ((0 < cbDataNum) ? (true) : (false));
            if (0 < cbDataNum)
            {
                // Example: three drivers with the earlier key matching entry 2 gives SelectedIndex
                // 2; with no match, index stays -1 and 0 is used.
                comboBox1.SelectedIndex = ((0 <= index) ? (index) : (0));
                // Loads the selected driver's registry values and configuration list; this is
                // skipped when there is no driver, so the check boxes keep their previous state.
                update();
            }
            //コントロール有効状態変更
            groupBox2.Enabled = ((0 < cbDataNum) ? (true) : (false));    //デバイスドライバーの選択グループ
            // groupBox2 already disables its children; the single flags also set each control's
            // own Enabled state, so they match cbDataNum directly.
            DriverSelectLabel.Enabled = ((0 < cbDataNum) ? (true) : (false));    //デバイスドライバーの選択ラベル
            groupBox3.Enabled = ((0 < cbDataNum) ? (true) : (false));    //ディスプレイの回転設定グループ
            checkBox1.Enabled = ((0 < cbDataNum) ? (true) : (false));    //左右反転チェックボックス
            checkBox2.Enabled = ((0 < cbDataNum) ? (true) : (false));    //上下反転チェックボックス
            radioButton1.Enabled = ((0 < cbDataNum) ? (true) : (false));    //回転･0ラジオボタン
            radioButton2.Enabled = ((0 < cbDataNum) ? (true) : (false));    //回転･90：ラジオボタン
            radioButton3.Enabled = ((0 < cbDataNum) ? (true) : (false));    //回転･180ラジオボタン
            radioButton4.Enabled = ((0 < cbDataNum) ? (true) : (false));    //回転･270ラジオボタン
            ConfigGroupBox.Enabled = ((0 < cbDataNum) ? (true) : (false));    //コンフィグレーションファイル登録グループ
            ConfigComboBox.Enabled = ((0 < cbDataNum) ? (true) : (false));    //コンフィグレーションファイル登録コンボ
            RegisterButton.Enabled = ((0 < cbDataNum) ? (true) : (false));    //コンフィグレーションファイル登録ボタン
        }
        #endregion

        #region 初期表示
        //-------- 初期表示 --------

        /// <summary>
        /// 初期表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BasicSettingForm_Load(object sender, EventArgs e)
        {
            // Guarded like the event handlers, although this handler only reads the launch path.
            setFormState = true;
            try
            {
                //起動ファイル取得
                AppInfo ai = new AppInfo();
                // The launch path is read once on Load and later quoted and started by
                // ExplorerBtn_Click.
                filePath = ai.getMfdPath;
              
            }
            catch
            {
                // A failure leaves filePath unset; it is only traced.
                Trace.WriteLine("CATCH: BasicSettingForm::BasicSettingForm_Load");
            }
            finally
            {
                setFormState = false;
            }
        }

        #endregion

        #region コンボボックス更新
        //-------- コンボボックス更新 --------

        /// <summary>
        /// コンボボックス更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox1_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Trace.WriteLine("TRACE: BasicSettingForm::comboBox1_SelectionChangeCommitted()");
            // Skips selections made while another guarded step is running.
            if (getFormState)
            {
                return;
            }
            
            setFormState = true;
            try
            {

                Trace.WriteLine("TRACE: BasicSettingForm::comboBox1_Changed() index=" + comboBox1.SelectedIndex.ToString());
                // Reloads the check boxes, radio buttons and configuration list for the newly
                // chosen driver; the guard set above stops their CheckedChanged handlers from
                // writing those values back.
                update();
            }
            catch
            {
                Trace.WriteLine("CATCH: BasicSettingForm::comboBox1_Changed");
            }
            finally
            {
                setFormState = false;
            }
        }
        #endregion

        #region コントロールの状態更新
        //-------- コントロールの状態更新 --------

        /// <summary>
        /// コントロールの状態更新
        /// </summary>
        private void update()
        {
            //コントロールの初期化
            bool bX = false;
            // Defaults used when nothing is selected: no mirroring and rotation 0.
            bool bY = false;
            int r = 0;
            // Also sets cbCurRegKey to the selected driver's instance ID, which the rotation and
            // mirror handlers use as their target.
            GetComboBoxSelectionSettingXYR(out bX, out bY, out r);
            checkBox1.Checked = bX;
            checkBox2.Checked = bY;
            // A radio button is checked only for a registry value of exactly 0, 90, 180 or 270;
            // any other value leaves all four unchecked.
            radioButton1.Checked = ((0 == r) ? (true) : (false));
            radioButton2.Checked = ((90 == r) ? (true) : (false));
            radioButton3.Checked = ((180 == r) ? (true) : (false));
            radioButton4.Checked = ((270 == r) ? (true) : (false));

            //状態を保存
            nowInvertedX = bX;
            // Caches the loaded values so rotationX, rotationY and degChanged act only when the
            // user picks something different.
            nowInvertedY = bY;
            nowRotation = r;

            //コンフィグレーションファイルの初期化
            ConfigFile = new RegisterConfigFile(dlCtl.getIndexToInstId(cbDataIndex[comboBox1.SelectedIndex]));
            ConfigFile.ToComboBox(ConfigComboBox);


        }
        #endregion

        #region イベント

        /// <summary>
        /// 回転時にimageのX軸の反転チェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The same guard is used by every setting handler: return while another guarded step
            // runs, otherwise hold the flag until done.
            if (getFormState)
            {
                return;
            }
            setFormState = true;
            try
            {
                Trace.WriteLine("TRACE: BasicSettingForm::checkBox1_CheckedChanged " + checkBox1.Checked.ToString());
                // Passes the new check state; rotationX compares it with the cached nowInvertedX
                // and does nothing if they are equal.
                rotationX(checkBox1.Checked);
            }
            catch
            {
                Trace.WriteLine("CATCH: BasicSettingForm::checkBox1_CheckedChanged");
            }
            finally
            {
                setFormState = false;
            }
        }

        /// <summary>
        /// 回転時にimageのY軸の反転チェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (getFormState)
            {
                return;
            }
            setFormState = true;
            try
            {
                Trace.WriteLine("TRACE: BasicSettingForm::checkBox2_CheckedChanged " + checkBox2.Checked.ToString());
                // Same flow as the X handler, for the vertical mirror.
                rotationY(checkBox2.Checked);
            }
            catch
            {
                Trace.WriteLine("CATCH: BasicSettingForm::checkBox2_CheckedChanged");
            }
            finally
            {
                setFormState = false;
            }
        }
        /// <summary>
        /// The four radio handlers differ only in the button and the RotationDegTypeValue they
        /// send.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if (getFormState)
            {
                return;
            }
            setFormState = true;
            try
            {
                Trace.WriteLine("TRACE: BasicSettingForm::radioButton1_CheckedChanged " + radioButton1.Checked.ToString());
                // CheckedChanged also fires on the button being unchecked when another is picked;
                // only the newly checked button sends a value.
                if (radioButton1.Checked)
                {
                    degChanged(RotationDegTypeValue.RotationDegTypeValue0);
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: BasicSettingForm::radioButton1_CheckedChanged");
            }
            finally
            {
                setFormState = false;
            }
        }
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            if (getFormState)
            {
                return;
            }
            setFormState = true;
            try
            {
                Trace.WriteLine("TRACE: BasicSettingForm::radioButton2_CheckedChanged " + radioButton2.Checked.ToString());
                if (radioButton2.Checked)
                {
                    degChanged(RotationDegTypeValue.RotationDegTypeValue1);
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: BasicSettingForm::radioButton2_CheckedChanged");
            }
            finally
            {
                setFormState = false;
            }
        }
        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {
            if (getFormState)
            {
                return;
            }
            setFormState = true;
            try
            {
                Trace.WriteLine("TRACE: BasicSettingForm::radioButton3_CheckedChanged " + radioButton3.Checked.ToString());
                if (radioButton3.Checked)
                {
                    degChanged(RotationDegTypeValue.RotationDegTypeValue2);
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: BasicSettingForm::radioButton3_CheckedChanged");
            }
            finally
            {
                setFormState = false;
            }
        }
        private void radioButton4_CheckedChanged(object sender, EventArgs e)
        {
            if (getFormState)
            {
                return;
            }
            setFormState = true;
            try
            {
                Trace.WriteLine("TRACE: BasicSettingForm::radioButton4_CheckedChanged " + radioButton4.Checked.ToString());
                if (radioButton4.Checked)
                {
                    degChanged(RotationDegTypeValue.RotationDegTypeValue3);
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: BasicSettingForm::radioButton4_CheckedChanged");
            }
            finally
            {
                setFormState = false;
            }
        }

        /// <summary>
        /// ファイルボタンクリック後
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExplorerBtn_Click(object sender, EventArgs e)
        {
            if (getFormState)
            {
                return;
            }
            setFormState = true;
            try
            {
                //起動先決定
                string param = ("\"" + filePath + "\"");

                //起動
                ExecuteApplication(param, "");
            }
            catch
            {
                Trace.WriteLine("CATCH: BasicSettingForm::ExplorerBtn_Click");
            }
            finally
            {
                setFormState = false;
            }
        }
        #endregion

        #region 外部アプリケーション呼び出し
        //-------- 外部アプリケーション呼び出し --------

        /// <summary>
        /// 外部アプリケーション呼び出し
        /// </summary>
        /// <param name="FileName">呼び出し先アプリケーション名</param>
        /// <param name="Arguments">呼び出し先コマンドライン</param>
        private void ExecuteApplication(string FileName, string Arguments)
        {
            //外部アプリケーション起動
            NewProcess np = new NewProcess(FileName, Arguments, false, null, null, null);
            //該当プロセスへのアクセス権無し
            if (true == np.getErrorAccessDenied)
            {
                // The error flags are checked in turn: access denied, then file not found, then
                // any other failure; the first one set shows its message and stops.
                string str = "";
                // The messages name the file, since Arguments is always empty on this form's call
                // path.
                str = Resources.UnableToStart + " [" + FileName + "] ";
                MessageBox.Show(str, Resources.TITLE_ConfigurationFileRegistry, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            //該当プロセスが見つからない
            if (true == np.getErrorFileNotFound)
            {
                string str = "";
                str = "[" + FileName + "] " + Resources.DoesNotExist;
                MessageBox.Show(str, Resources.TITLE_ConfigurationFileRegistry, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            //該当プロセスがすでに終了しているなど
            if (true == np.getErrorOther)
            {
                string str = "";
                // This branch is last, so no return is needed after its message.
                str = Resources.FailedToStart + " [" + FileName + "] ";
                MessageBox.Show(str, Resources.TITLE_ConfigurationFileRegistry, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region レジストリ操作
        //-------- レジストリ操作 --------

        /// <summary>
        /// [get] デバイスドライバーのレジストリを取得(鏡反転(X),鏡反転(Y),回転)
        /// </summary>
        /// <param name="invertedX">鏡反転(X)</param>
        /// <param name="invertedY">鏡反転(Y)</param>
        /// <param name="rotation">回転</param>
        /// <returns>true:正常終了 false:異常終了</returns>
        private bool GetComboBoxSelectionSettingXYR(out bool invertedX, out bool invertedY, out int rotation)
        {

            // SelectedIndex is -1 when nothing is selected; together with cbDataNum 0 this gives
            // the default values and false.
            int nowRemocon = comboBox1.SelectedIndex;
            if ((0 >= cbDataNum) || (0 > nowRemocon))
            {
                //リモコンが一つもつながってない
                invertedX = false;
                invertedY = false;
                rotation = 0;
                return (false);
            }
            else
            {
                // Maps the combo position through cbDataIndex to the device list index, then to
                // the instance ID used as the registry key.
                cbCurRegKey = dlCtl.getIndexToInstId(cbDataIndex[nowRemocon]);
                return (GetRegSettingXYR(cbCurRegKey, out invertedX, out invertedY, out rotation));
            }   //リモコンが一つもつながってない判定
        }

        /// <summary>
        /// [get] デバイスドライバーのレジストリを取得(鏡反転(X),鏡反転(Y),回転)
        /// </summary>
        /// <param name="regKey">デバイスのレジストリキー</param>
        /// <param name="invertedX">鏡反転(X)</param>
        /// <param name="invertedY">鏡反転(Y)</param>
        /// <param name="rotation">回転</param>
        /// <returns>true:正常終了 false:異常終了</returns>
        private bool GetRegSettingXYR(string regKey, out bool invertedX, out bool invertedY, out int rotation)
        {
            //レジストリ
            DriverRegAccessParts ra = new DriverRegAccessParts(regKey, "");
            // Each entry is read once through the accessor built for this key.
            int iX = ra.InvertedXEntry;
            int iY = ra.InvertedYEntry;
            int r = ra.RotationEntry;
            // Any positive value means mirrored; zero or negative means not mirrored. Example: 1
            // gives true, 0 or -1 gives false.
            invertedX = ((0 >= iX) ? (false) : (true));
            invertedY = ((0 >= iY) ? (false) : (true));
            // A negative rotation, for example -1, is treated as 0; non-negative values pass
            // through unchanged.
            rotation = ((0 > r) ? (0) : (r));
            // Always reports success; failed reads show up only as the values above.
            return (true);
        }
        #endregion

        #region 回転座標
        //-------- 回転座標 --------

        /// <summary>
        /// 回転状態(横軸)
        /// </summary>
        /// <param name="on_off">true:することを示す　false:しない</param>
        private void rotationX(bool on_off)
        {
            //回転情報の送信結果
            bool ret = true;
            // Acts only when the form is visible, a driver key has been loaded, and the new value
            // differs from the cached one.
            if (this.Visible && (0 < cbCurRegKey.Length) && (nowInvertedX != on_off))
            {
                //鏡反転(X)
                Trace.WriteLine("TRACE: BasicSettingForm::rotationX " + nowInvertedX.ToString() + " -> " + on_off.ToString());
                //レジストリ
                DriverRegAccessParts ra = new DriverRegAccessParts(cbCurRegKey, "");
                // The registry is written before the device is told, so if the device send fails
                // the stored value has still changed.
                ra.InvertedXEntry = ((on_off) ? (1) : (0));

                //設定を保存
                nowInvertedX = on_off;

                //設定を通知
                TouchDevice td = new TouchDevice(cbCurRegKey);
                // Finish is called only after a successful Start; a failed Start goes straight to
                // the warning.
                if (true == td.Start())
                {
                    //open成功
                    if (false == td.SendReverseXY(nowInvertedX, nowInvertedY))
                    {
                        ret = false;
                    }

                    //close
                    td.Finish();
                }
                else
                {
                    //open失敗
                    ret = false;
                }

                //変更完了の通知
                if (false == ret)
                {
                    // Only failure is reported; a successful change shows no message.
                    MessageBox.Show(
                          Resources.SettingSaveFaild
                        , Resources.TITLE_SettingChanged
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Warning
                    );
                }
            }
        }

        /// <summary>
        /// 回転状態(縦軸)
        /// </summary>
        /// <param name="on_off">true:することを示す　false:しない</param>
        private void rotationY(bool on_off)
        {
            //回転情報の送信結果
            bool ret = true;
            // Same conditions as rotationX, checked against the cached Y value.
            if (this.Visible && (0 < cbCurRegKey.Length) && (nowInvertedY != on_off))
            {
                //鏡反転(Y)
                Trace.WriteLine("TRACE: BasicSettingForm::rotationY " + nowInvertedY.ToString() + " -> " + on_off.ToString());
                //レジストリ
                DriverRegAccessParts ra = new DriverRegAccessParts(cbCurRegKey, "");
                ra.InvertedYEntry = ((on_off) ? (1) : (0));
                
                //設定を保存
                nowInvertedY = on_off;

                //設定を通知
                TouchDevice td = new TouchDevice(cbCurRegKey);
                if (true == td.Start())
                {
                    //open成功
                    if (false == td.SendReverseXY(nowInvertedX, nowInvertedY))
                    {
                        ret = false;
                    }

                    //close
                    td.Finish();
                }
                else
                {
                    //open失敗
                    ret = false;
                }

                //変更完了の通知
                if (false == ret)
                {
                    MessageBox.Show(
                          Resources.SettingSaveFaild
                        , Resources.TITLE_SettingChanged
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Warning
                    );
                }
            }
        }

        /// <summary>
        /// 回転状態
        /// </summary>
        /// <param name="deg">回転度数</param>
        private void degChanged(RotationDegTypeValue deg)
        {
            //回転情報の送信結果
            bool ret = true;
            // The comparison uses the enum's integer value against nowRotation, which update() set
            // from the registry's RotationEntry.
            if (this.Visible && (0 < cbCurRegKey.Length) && (nowRotation != (int)deg))
            {
                //度数変更
                Trace.WriteLine("TRACE: BasicSettingForm::degChanged " + nowRotation.ToString() + " -> " + ((int)deg).ToString());
                //レジストリ
                DriverRegAccessParts ra = new DriverRegAccessParts(cbCurRegKey, "");
                // The registry gets the same integer that is sent to the device below and stored
                // in nowRotation.
                ra.RotationEntry = (int)deg;
                
                //設定を保存
                nowRotation = (int)deg;

                //設定を通知
                TouchDevice td = new TouchDevice(cbCurRegKey);
                if (true == td.Start())
                {
                    //open成功
                    if (false == td.SendRotation((int)deg))
                    {
                        ret = false;
                    }

                    //close
                    td.Finish();
                }
                else
                {
                    //open失敗
                    ret = false;
                }

                //変更完了の通知
                if (false == ret)
                {
                    MessageBox.Show(
                          Resources.SettingSaveFaild
                        , Resources.TITLE_SettingChanged
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Warning
                    );
                }
            }
        }
        #endregion

        #region コンフィグレーションファイル登録ボタン
        /// <summary>
        /// コンフィグレーションファイル登録ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RegisterButton_Click(object sender, EventArgs e)
        {
            // Stays true only if the device opens and accepts the change-configuration command.
            bool ret = true;
            //コンフィグレーションファイルの初期化
            ConfigFile.Clean();
            // Clean runs before Entry registers the selected configuration for the driver that
            // ConfigFile was built for in update(); the button is disabled when no driver is
            // listed.
            ConfigFile.Entry(ConfigComboBox.SelectedIndex);

            // The command goes to the instance path held by ConfigFile, not to cbCurRegKey.
            TouchDevice td = new TouchDevice(ConfigFile.DeviceInstancePath);
            if (true == td.Start())
            {
                //セットコンフィグレーションファイルのコマンド
                if (false == td.SendChangePartsConfig())
                {
                    ret = false;
                }
                //close
                td.Finish();
            }
            else
            {
                //open失敗
                ret = false;
            }
            //変更完了の通知
            if (false == ret)
            {
                // Unlike the rotation handlers, this one reports success as well as failure.
                MessageBox.Show(
                      Resources.SettingSaveFaild
                    , Resources.TITLE_SettingChanged
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Warning
                );
            }
            else
            {
                MessageBox.Show(
                      Resources.ChangeOfSettingWasSaved
                    , Resources.TITLE_SettingChanged
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.None
                );
            }

            //再描画
            int index = comboBox1.SelectedIndex;
            // Reselects the current driver by its instance ID after the rebuild; with no
            // selection, the empty key makes CombboxUpdate fall back to the first entry.
            cbCurRegKey = ((0 <= index) ? (dlCtl.getIndexToInstId(cbDataIndex[index])) : (""));
            // Rebuilds the driver list and reloads the settings and configuration list, so the
            // combo shows the state after registration.
            CombboxUpdate(cbCurRegKey);
        }
        #endregion
    }
}
