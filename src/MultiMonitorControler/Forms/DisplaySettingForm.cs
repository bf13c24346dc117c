/*
 * A modal dialog that assigns a monitor ID to one DisplayObject. setData must be called first: it
 * fills the read-only description of the monitor, adapter and touch panel, and builds the ID
 * choices. It also enables Register only when the driver entry exists and a touch instance is set.
 * Register writes the chosen ID back through TpID or TpIDNew and closes with OK; Cancel closes
 * with Cancel. The caller reads changeSelect and changeCancel afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MultiMonitorControler.Forms
{
    /// <summary>
    /// モニターIDの設定画面
    /// </summary>
    public class DisplaySettingForm : Form
    {
        /// <summary>
        /// Backing array for the combo box; the selected index maps straight to its text, which
        /// Register parses back into an ID.
        /// </summary>
        private string[] cbData;
        /// <summary>
        /// The display being edited; set by setData and updated in cbTpIDSaveSelect.
        /// </summary>
        private Control.DisplayObject display;

        private IContainer components = null;
        private Label label1;
        private Label label2;
        private TextBox tbNameDisplay;
        private ComboBox cbTpID;
        private Button btnReg;
        private Button btnCancel;
        private Label label3;
        private TextBox tbMonitorID;

        public DisplaySettingForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 表示データ設定
        /// </summary>
        public void setData(Control.DisplayObject d, int numDisplay, int nowID)
        {
            // The three cases are checked in order, so a missing driver entry takes priority over
            // missing basic setup. A nonempty noEntry message turns the list into a single
            // disabled line.
            try
            {
                display = d;

                // モニター情報表示
                tbNameDisplay.Text = getMonitorDisplayInfoText(d);
                // Clears the selection the text box would otherwise get, leaving the caret at the
                // start.
                tbNameDisplay.SelectionStart = 0;
                tbNameDisplay.SelectionLength = 0;

                string noEntry;
                // ドライバ情報未登録
                if (!d.DevService_Entry)
                {
                    noEntry = Properties.Resources.DriverInformationIsNotRegistered;
                    btnReg.Enabled = false;
                }
                // 基本設定済み
                else if (0 < d.DigimonInfo.touchInst.Length)
                {
                    noEntry = "";
                    btnReg.Enabled = true;
                }
                // 基本設定未完了
                else
                {
                    noEntry = Properties.Resources.BasicSettingHasNotBeenCompleted;
                    btnReg.Enabled = false;
                }

                setMonitorDisplayIDList(noEntry, numDisplay, nowID);
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: DisplaySettingForm::setData");
            }
        }

        /// <summary>
        /// モニター情報の表示文字列を作成する
        /// </summary>
        private string getMonitorDisplayInfoText(Control.DisplayObject d)
        {
            // On an exception the text built so far is returned, which is empty if the failure
            // comes before the main block is assigned.
            string text = "";
            try
            {
                // モニター名称
                string monitorName;
                // Name preference: the EDID name, then the physical monitor description, then the
                // Unregistered text in parentheses.
                if (0 < d.DigimonInfo.edidName.Length)
                {
                    monitorName = d.DigimonInfo.edidName.ToString();
                }
                else if (0 < d.PhysicalMonitor.szPhysicalMonitorDescription.Length)
                {
                    monitorName = d.PhysicalMonitor.szPhysicalMonitorDescription;
                }
                else
                {
                    monitorName = "(" + Properties.Resources.Unregistered + ")";
                }

                text = Properties.Resources.SECTION_Monior + Environment.NewLine +
                    " " + monitorName + Environment.NewLine +
                    " " + d.DigimonInfo.monitorInst.ToString() + Environment.NewLine +
                    Environment.NewLine +
                    Properties.Resources.SECTION_DisplayAdapter + Environment.NewLine +
                    " " + d.DisplayInfo.DeviceString.ToString() + Environment.NewLine +
                    " " + d.DisplayInfo.DeviceID.ToString() + Environment.NewLine +
                    Environment.NewLine +
                    Properties.Resources.SECTION_TouchPanel + Environment.NewLine;

                // タッチパネル情報
                if (0 == d.DigimonInfo.touchInst.Length)
                {
                    // With no touch instance the touch section shows the no-basic-setting note;
                    // otherwise TPNames is appended as it is.
                    text += "(" + Properties.Resources.NoBasicSetting + ")";
                    text += Environment.NewLine;
                }
                else
                {
                    text += d.TPNames;
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: DisplaySettingForm::getMonitorDisplayInfoText");
            }
            return text;
        }

        /// <summary>
        /// An index of -1 clears the selection; ComboBox throws for any other index outside the
        /// list.
        /// </summary>
        public void setTpIDFocus(int selNo)
        {
            cbTpID.SelectedIndex = selNo;
        }

        /// <summary>
        /// モニターID選択リストを作成する
        /// </summary>
        private void setMonitorDisplayIDList(string noEntry, int numDisplay, int nowID)
        {
            // Builds IDs "1" to numDisplay; an out-of-range current ID adds one extra last entry.
            // With numDisplay 3: nowID 2 selects "2" (index 1); nowID 5 gives "1","2","3","5" with
            // the last selected. nowID -1 puts the Unregistered text last and selects it; nowID 0
            // adds nothing and selects index -1, i.e. nothing.
            try
            {
                // 選択不可
                if (0 < noEntry.Length)
                {
                    cbData = new string[1];
                    cbData[0] = noEntry;
                    cbTpID.DataSource = cbData;
                    cbTpID.Enabled = false;
                }
                else
                {
                    // 現在のIDが範囲外なら1件追加する
                    int count = numDisplay;
                    if (0 > nowID)
                    {
                        count++;
                    }
                    else if (numDisplay < nowID)
                    {
                        count++;
                    }

                    cbData = new string[count];
                    for (int i = 0; i < numDisplay; i++)
                    {
                        int id = i + 1;
                        cbData[i] = id.ToString();
                    }

                    int selNo = nowID - 1;
                    if (0 > nowID)
                    {
                        selNo = count - 1;
                        cbData[selNo] = Properties.Resources.Unregistered;
                    }
                    else if (numDisplay < nowID)
                    {
                        selNo = count - 1;
                        cbData[selNo] = nowID.ToString();
                    }

                    cbTpID.DataSource = cbData;
                    cbTpID.Enabled = true;
                    setTpIDFocus(selNo);
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: DisplaySettingForm::setMonitorDisplayIDList");
            }
        }

        private void btnReg_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLine("TRACE: DisplaySettingForm::btnReg_Click()");
                // Reset on every Register click, so an earlier Cancel does not carry over.
                changeCancel = false;
                if (cbTpIDSaveSelect())
                {
                    // A DialogResult hides the modal form without disposing it, so the caller can
                    // still read changeSelect and changeCancel; Hide() alone leaves the main window
                    // disabled under Mono. If nothing is selected, the dialog stays up.
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: DisplaySettingForm::btnReg_Click");
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Trace.WriteLine("TRACE: DisplaySettingForm::btnCancel_Click()");
                changeCancel = true;
                // changeCancel is set before DialogResult closes the modal dialog, so it is ready
                // when ShowDialog returns.
                this.DialogResult = DialogResult.Cancel;
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: DisplaySettingForm::btnApply_Click");
            }
        }

        public bool changeSelect { get; set; }
        public bool changeCancel { get; set; }

        /// <summary>
        /// 選択されたIDを保存する
        /// </summary>
        private bool cbTpIDSaveSelect()
        {
            // Returns false with a warning when nothing is selected. changeSelect is sticky: once
            // a chosen ID differs from the display's TpID it stays true. Later calls then go
            // through TpIDNew, which in mirror mode also overwrites both mirror IDs.
            if (0 > cbTpID.SelectedIndex)
            {
                MessageBox.Show(Properties.Resources.PleaseSelectMonitorIDAgain,
                    Properties.Resources.TITLE_MonitorIDSetting,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // The selected text is parsed as the ID, e.g. entry "3" gives 3.
            int selectID = int.Parse(cbData[cbTpID.SelectedIndex]);
            if (!changeSelect)
            {
                changeSelect = (display.TpID != selectID);
            }

            if (changeSelect)
            {
                display.TpIDNew = selectID;
            }
            else
            {
                display.TpID = selectID;
            }
            return true;
        }

        /// <summary>
        /// Disposes the designer component container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DisplaySettingForm));
            this.label1 = new Label();
            this.label2 = new Label();
            this.tbNameDisplay = new TextBox();
            this.cbTpID = new ComboBox();
            this.btnReg = new Button();
            this.btnCancel = new Button();
            this.label3 = new Label();
            this.tbMonitorID = new TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbNameDisplay
            // 
            resources.ApplyResources(this.tbNameDisplay, "tbNameDisplay");
            this.tbNameDisplay.Name = "tbNameDisplay";
            this.tbNameDisplay.ReadOnly = true;
            // 
            // cbTpID
            // 
            this.cbTpID.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbTpID.FormattingEnabled = true;
            resources.ApplyResources(this.cbTpID, "cbTpID");
            this.cbTpID.Name = "cbTpID";
            // 
            // btnReg
            // 
            resources.ApplyResources(this.btnReg, "btnReg");
            this.btnReg.Name = "btnReg";
            this.btnReg.UseVisualStyleBackColor = true;
            this.btnReg.Click += new EventHandler(this.btnReg_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbMonitorID
            // 
            resources.ApplyResources(this.tbMonitorID, "tbMonitorID");
            this.tbMonitorID.Name = "tbMonitorID";
            // 
            // DisplaySettingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.tbMonitorID);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnReg);
            this.Controls.Add(this.cbTpID);
            this.Controls.Add(this.tbNameDisplay);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "DisplaySettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
