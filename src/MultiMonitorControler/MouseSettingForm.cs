/*
 * Windows Forms page that lists devices from DeviceListCtl, keeps those whose registry parts type
 * is mouse, and offers monitor mapping plus calibration entry, confirm and reset for the selected
 * one. CombboxUpdate rebuilds parallel arrays on every show and after mapping: targetDeviceInstId
 * holds all mouse-type devices for mapping, while cbDataDD, cbDataIndex and targetDataIndex hold
 * only those that also have a monitor device name, with cbDataIndex turning a combo position into
 * a device-list index. Click handlers share the getFormState flag, disable the form while the
 * operation runs and refresh the list or button states afterwards. Calibration work goes through
 * CalibrationEntryStep1 for validation and then CalibrationMain.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using MultiMonitorControler.Unmanaged;
using MultiMonitorControler.Properties;
using MultiMonitorControler.RegstryAccess;
using MultiMonitorControler.DeviceInfomation;
using MultiMonitorControler.MonitorInfomation;
using MultiMonitorControler.DevServiceInfomation;
using Calibration;

namespace MultiMonitorControler
{
    /// <summary>
    /// Page listing mouse-type touch devices that have a monitor. It can map devices to screens
    /// and run, confirm or reset calibration for the selected device. While a handler's operation
    /// runs the form state is set, and every handler returns at once, so clicks arriving before
    /// the operation ends are ignored.
    /// </summary>
    public class MouseSettingForm : Panels.BaseForm
    {

        /// <summary>
        /// Recreated by each CombboxUpdate; every index array below refers to its entries, so they
        /// are valid only until the next rebuild.
        /// </summary>
        private DeviceListCtl dlCtl;
        /// <summary>
        /// Number of filled slots in cbDataDD and cbDataIndex; 0 means the combo shows only the
        /// placeholder text.
        /// </summary>
        private Int32 cbDataNum;
        private String[] cbDataDD;
        /// <summary>
        /// Combo position to device-list index, e.g. cbDataIndex[0] = 2 means the first combo entry
        /// is device-list entry 2.
        /// </summary>
        private Int32[] cbDataIndex;
        private Int32 targetDataNum;
        /// <summary>
        /// Holds the same indices as cbDataIndex; MonitirMappingMakeTarget reads it with
        /// targetDataNum.
        /// </summary>
        private Int32[] targetDataIndex;
        private Int32 targetDeviceNum;
        /// <summary>
        /// Instance IDs of every mouse-type device, with or without a monitor; the first
        /// targetDeviceNum slots are filled and passed to MonitorMappingMain.
        /// </summary>
        private String[] targetDeviceInstId;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button MappingButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Button button1;

        // ########################################
        public MouseSettingForm()
        {
            this.InitializeComponent();
            base.initialization(this);
        }

        /// <summary>
        /// Fills the device list each time the page is shown.
        /// </summary>
        public override bool FormShow()
        {
            // The flag is raised during the fill so click handlers return at once; any exception
            // is logged and the page still reports success.
            this.setFormState = true;
            try
            {
                this.CombboxUpdate();
            }
            catch
            {
                Trace.WriteLine("CATCH: MouseSettingForm::FormShow");
            }
            finally
            {
                this.setFormState = false;
            }
            return true;
        }
        // Forms event

        // private proc

        private void CombboxUpdate()
        {
            Trace.WriteLine("TRACE: ========================================================================");
            Trace.WriteLine("TRACE: MouseForm::CombboxUpdate() in");
            // get Mouse & eHome list
            this.dlCtl = new DeviceListCtl(null, DeviceInfoTypes.DRIVERS_TO_STATUS_LIST, DeviceListTypes.DEVICE_LIST, Settings.Default.StateListSortType);   // add eHome
            // limited mouse
            Int32 inxMax1 = this.dlCtl.GetEntryListNum();
            // comboBox1
            this.cbDataNum = 0;
            // Arrays are sized to the device-list count but at least 1, so slot 0 can hold the
            // placeholder when nothing is listed.
            this.cbDataDD = new String[((0 < inxMax1) ? (inxMax1) : (1))];
            this.cbDataIndex = new Int32[((0 < inxMax1) ? (inxMax1) : (1))];
            // The placeholder is overwritten by the first matching device; if none match it stays
            // as the only combo entry.
            this.cbDataDD[0] = Resources.ThereIsNoAppropriateDriver;
            this.cbDataIndex[0] = 0;
            // target data
            this.targetDataNum = 0;
            this.targetDataIndex = new Int32[((0 < inxMax1) ? (inxMax1) : (1))];
            this.targetDataIndex[0] = 0;
            // target device
            this.targetDeviceNum = 0;
            this.targetDeviceInstId = new String[((0 < inxMax1) ? (inxMax1) : (1))];
            // Only the mouse parts type is requested, and the result of FindPartsType is compared
            // against it.
            Int32[] rafType = new Int32[] { (Int32)DevServiceInfo.DDA_PARTS_TYPE.DDA_PT_MOUSE };
            if (0 < inxMax1)
            {
                for (Int32 inx1 = 0; (inx1 < inxMax1); inx1++)
                {
                    Trace.WriteLine("TRACE: @@@@@@@@@@@@ MouseForm::CombboxUpdate() inst=" + dlCtl.getIndexToInstId(inx1));
                    DriverRegAccessParts raf = new DriverRegAccessParts(dlCtl.getIndexToInstId(inx1), "");
                    Int32 type1 = raf.FindPartsType(rafType);
                    if (rafType[0] == type1)
                    {
                        targetDeviceInstId[targetDeviceNum] = dlCtl.getIndexToInstId(inx1);
                        targetDeviceNum++;
                        Trace.WriteLine("TRACE: @@@@@@@@@@@@ MouseForm::CombboxUpdate() device=" + targetDeviceInstId[targetDeviceNum - 1]);
                        String tmpDD = dlCtl.getIndexToMonitorDeviceName(inx1);
                        // A mouse device reaches the combo only with a non-empty monitor device
                        // name, e.g. 3 listed, 2 mouse-type, 1 with a monitor gives
                        // targetDeviceNum 2 and cbDataNum 1.
                        if (0 < tmpDD.Length)
                        {
                            cbDataDD[cbDataNum] = dlCtl.GetEntryListStr(inx1);
                            cbDataIndex[cbDataNum] = inx1;
                            cbDataNum++;
                            targetDataIndex[targetDataNum] = inx1;
                            targetDataNum++;
                        }
                    }
                }
            }
            // Trims cbDataDD to the filled count so the combo shows no empty slots; with 0 matches
            // the one-element placeholder array is kept.
            if (0 < cbDataNum)
            {
                String[] wkDataDD = new String[cbDataNum];
                for (Int32 inx1 = 0; (inx1 < cbDataNum); inx1++)
                {
                    wkDataDD[inx1] = cbDataDD[inx1];
                }
                cbDataDD = wkDataDD;
            }
            //
            this.comboBox1.DataSource = this.cbDataDD;
            //
            this.label2.Enabled = ((0 < this.cbDataNum) ? (true) : (false));
            // updateResetBtnEnabled runs afterwards and sets button3 and button1 from the current
            // selection.
            this.button2.Enabled  = ((0 < this.cbDataNum) ? (true) : (false));
            this.button3.Enabled  = ((0 < this.cbDataNum) ? (true) : (false));
            this.groupBox2.Enabled  = ((0 < this.cbDataNum) ? (true) : (false));
            // update ResetBtn State
            this.updateResetBtnEnabled();

            Trace.WriteLine("TRACE: MouseForm::CombboxUpdate() out");
            Trace.WriteLine("TRACE: ========================================================================");
        }

        /// <summary>
        /// Reset needs AdjustmentEntry above 0; confirm needs both CorrectionEntryCheck and
        /// IdealEntryCheck to be true. With no selection (SelectedIndex -1) both stay false; an
        /// exception leaves both buttons as they were.
        /// </summary>
        private void updateResetBtnEnabled()
        {
            try
            {
                Boolean resetState = false;
                Boolean confirmState = false;
                Int32 index = this.comboBox1.SelectedIndex;
                if (0 <= index)
                {
                    String instanceId = this.dlCtl.getIndexToInstId(cbDataIndex[index]);
                    DriverRegAccessParts raf = new DriverRegAccessParts(instanceId, "");
                    resetState = ((0 < raf.AdjustmentEntry) ? (true) : (false));
                    confirmState = true;
                    confirmState = ((raf.CorrectionEntryCheck())?(confirmState):(false));
                    confirmState = ((raf.IdealEntryCheck())?(confirmState):(false));
                }
                this.button3.Enabled = resetState;
                Trace.WriteLine("TRACE: MouseForm::updateResetBtnEnabled() ResetBtn.Enabled = " + resetState.ToString());
                this.button1.Enabled = confirmState;
                Trace.WriteLine("TRACE: MouseForm::updateResetBtnEnabled() ConfirmBtn.Enabled = " + confirmState.ToString());
            }
            catch
            {
                Trace.WriteLine("CATCH: MouseForm::updateResetBtnEnabled()");
            }
        }

        private void MappingButton_Click(object sender, EventArgs e)
        {
            // Ignores clicks while another operation holds the form state; the finally block
            // always clears the flag and re-enables the form.
            if (this.getFormState) { return; }
            this.setFormState = true;
            this.setFormEnabled = false;
            try
            {
                this.MonitirMappingProc();
                // The list is rebuilt so the combo reflects device state after mapping.
                this.CombboxUpdate();
            }
            catch
            {
                Trace.WriteLine("CATCH: MouseSettingForm::MonitirMappingBtn_Click");
            }
            finally
            {
                this.setFormState = false;
                this.setFormEnabled = true;
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (this.getFormState) { return; }
            this.setFormState = true;
            this.setFormEnabled = false;
            try
            {
                // Only the button states are refreshed afterwards; the list itself is kept.
                this.CalibrationEntryProc();
                this.updateResetBtnEnabled();
            }
            catch
            {
                Trace.WriteLine("CATCH: MouseSettingForm::button2_Click");
            }
            finally
            {
                this.setFormState = false;
                this.setFormEnabled = true;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (this.getFormState) { return; }
            this.setFormState = true;
            this.setFormEnabled = false;
            try
            {
                this.CalibrationConfirmProc();
            }
            catch
            {
                Trace.WriteLine("CATCH: MouseSettingForm::button1_Click");
            }
            finally
            {
                this.setFormState = false;
                this.setFormEnabled = true;
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Unlike the other handlers, the form stays enabled here; only the state flag blocks
            // further clicks.
            if (this.getFormState) { return; }
            this.setFormState = true;
            try
            {
                this.CalibrationResetProc();
                this.updateResetBtnEnabled();
            }
            catch
            {
                Trace.WriteLine("CATCH: MouseSettingForm::button3_Click");
            }
            finally
            {
                this.setFormState = false;
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void comboBox1_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Trace.WriteLine("TRACE: TouchSettingForm::comboBox1_SelectionChangeCommitted");
            // The reset and confirm buttons depend on the selected device's registry entries, so
            // they are rechecked on each committed selection.
            this.updateResetBtnEnabled();
        }

        // ########################################

        private Boolean CalibrationEntryStep1(
            ref String _displayDevName
            , ref Int32 _displayOrientation
            , ref String _regKey
        )
        {
            // Returns false when the list is empty, nothing is selected, or the monitor device
            // name or instance ID is empty; an exception sets index to -1 so the check below also
            // returns false. The ref outputs may be partly written on failure.
            Int32 index = this.comboBox1.SelectedIndex;
            try
            {
                if (0 >= this.cbDataNum)
                {
                    Trace.WriteLine("TRACE: MouseSettingForm::CalibrationEntryStep1() cbDataNum=" + cbDataNum.ToString());
                    return (false);
                }
                if (0 > index)
                {
                    Trace.WriteLine("TRACE: MouseSettingForm::CalibrationEntryStep1() select=" + index.ToString());
                    return (false);
                }
                _displayDevName = this.dlCtl.getIndexToMonitorDeviceName(this.cbDataIndex[index]);
                if (0 >= _displayDevName.Length)
                {
                    Trace.WriteLine("TRACE: MouseSettingForm::CalibrationEntryStep1() _displayDevName=" + _displayDevName);
                    return (false);
                }
                // Orientation and device name come from the same device-list entry as the registry
                // key.
                _displayOrientation = this.dlCtl.getIndexToMonitorOrientation(this.cbDataIndex[index]);
                _regKey = this.dlCtl.getIndexToInstId(this.cbDataIndex[index]);
                if (0 >= _regKey.Length)
                {
                    Trace.WriteLine("TRACE: MouseSettingForm::CalibrationEntryStep1() _regKey=" + _regKey);
                    return (false);
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: MouseSettingForm::CalibrationEntryProc()");
                index = -1;
            }
            if (0 > index)
            {
                return (false);
            }
            return (true);
        }

        private void CalibrationEntryProc()
        {
            String displayDevName = "";
            Int32 displayOrientation = 0;
            String regKey = "";
            if (!this.CalibrationEntryStep1(
                        ref displayDevName
                        , ref displayOrientation
                        , ref regKey
             ))
             {
                return;
             }
             CalibrationMain cm = new CalibrationMain(
                                            regKey
                                            , true                  // chk digimon and mouse
                                            , displayDevName        // displayDevName
                                            , displayOrientation    // displayOrientation
            );
            // Retry loop: each pass runs Start then Confirm and ends on a successful confirm, a
            // user cancel, no retry request, or a failed Start; retryId counts attempts from 0 and
            // goes back to 1 if the increment overflows.
            if (cm.Entry())
            {
                Int32 retryId = 0;
                while (true)
                {
                    if (cm.Start(retryId))
                    {
                        if (cm.Confirm(retryId)) { break; }
                        if (cm.UserCancel) { break; }	// use cancelbtn
                        if (!cm.UserRetry) { break; }	// not use cancelbtn

                        retryId++;
                        retryId = ((0 > retryId) ? (1) : (retryId));
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // Close and reactivating the main form run whether or not Entry succeeded.
            cm.Close();
            Misc.ActivateMainForm();
        }

        private void CalibrationConfirmProc()
        {
            String displayDevName = "";
            Int32 displayOrientation = 0;
            String regKey = "";
            if (!this.CalibrationEntryStep1(
                        ref displayDevName
                        , ref displayOrientation
                        , ref regKey
             ))
             {
                return;
             }
             CalibrationMain cm = new CalibrationMain(
                                            regKey
                                            , true                  // chk digimon and mouse
                                            , displayDevName        // displayDevName
                                            , displayOrientation    // displayOrientation
            );
            // Shows the confirmation once, with no retry loop.
            cm.ConfirmEntry();
            cm.Close();
            Misc.ActivateMainForm();
        }

        private void CalibrationResetProc()
        {
            Int32 index = this.comboBox1.SelectedIndex;
            if (0 >= this.cbDataNum) { return; }
            if (0 > index) { return; }
            // Nothing is reset unless the user answers Yes.
            if (DialogResult.No == MessageBox.Show(Resources.CalibrationResetQuery, Properties.Resources.TITLE_Caribration,MessageBoxButtons.YesNo, MessageBoxIcon.Question)) { return; }
            String regKey = this.dlCtl.getIndexToInstId(this.cbDataIndex[index]);
            // Reset needs only the registry key, so the display name is empty and orientation is
            // 0.
            CalibrationMain cm = new CalibrationMain(
                                            regKey		// reg path
                                            , false		// not chk digimon or mouse
                                            , ""		// displayDevName
                                            , 0			// displayOrientation
            );
            cm.Reset();
            cm.Close();
        }

        /// <summary>
        /// Returns instance IDs for the devices that have a monitor, in combo order; with none it
        /// returns one empty string.
        /// </summary>
        private String[] MonitirMappingMakeTarget()
        {
            Trace.WriteLine("TRACE: MonitirMappingMakeTarget() in");
            Int32 inxMax1 = this.targetDataNum;
            String[] wkChar1 = new String[((0 < inxMax1) ? (inxMax1) : (1))];
            wkChar1[0] = "";
            for (Int32 inx1 = 0; (inx1 < inxMax1); inx1++)
            {
                wkChar1[inx1] = dlCtl.getIndexToInstId(this.targetDataIndex[inx1]);
                Trace.WriteLine("TRACE: MonitirMappingMakeTarget() target[" + inx1.ToString() + "]," + wkChar1[inx1]);
            }
            Trace.WriteLine("TRACE: MonitirMappingMakeTarget() out");
            return (wkChar1);
        }

        private void MonitirMappingProc()
        {
            // UPDATE refreshes the touch-panel settings before the display and monitor lists are
            // built from them.
            TPSettingData tpsData = new TPSettingData();
            tpsData.UPDATE();
            MonitorMappingMain mmMain = new MonitorMappingMain(this.targetDeviceNum, this.targetDeviceInstId, tpsData.Count, tpsData.MakeDisplayList(), tpsData.MakeMonitorList());
            mmMain.Entry();
            // Mapping is written only when the interactive Start returns true; Close always runs.
            if (mmMain.Start())
            {
                mmMain.Update();
            }
            mmMain.Close();
            Misc.ActivateMainForm();
        }

        private void MonitirMappingUpdateProc()
        {
            Trace.WriteLine("TRACE: $$$$$$$$$$$$$$$$ AUTO MONITOR MAPPING UPDATE START $$$$$$$$$$$$$$$$");
            Trace.WriteLine("TRACE: MonitirMappingUpdateProc()");
            try
            {
                TPSettingData tpsData = new TPSettingData();
                tpsData.UPDATE();
                // Same setup as MonitirMappingProc but writes the mapping directly with
                // UpdateMonitorMapping, with no interactive Start; failures are caught and logged.
                MonitorMappingMain mmMain = new MonitorMappingMain(this.targetDeviceNum, this.targetDeviceInstId, tpsData.Count, tpsData.MakeDisplayList(), tpsData.MakeMonitorList());
                mmMain.Entry();
                mmMain.UpdateMonitorMapping();
                mmMain.Close();
                Misc.ActivateMainForm();
            }
            catch
            {
                Trace.WriteLine("CATCH: MonitirMappingUpdateProc()");
            }
            Trace.WriteLine("TRACE: $$$$$$$$$$$$$$$$ AUTO MONITOR MAPPING UPDATE FINISH $$$$$$$$$$$$$$$$");
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and text come from the form's resources; this wires Click on all five buttons and
        /// SelectionChangeCommitted on the combo box.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MouseSettingForm));
            this.button4 = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.MappingButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button4
            // 
            resources.ApplyResources(this.button4, "button4");
            this.button4.Name = "button4";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button1);
            this.groupBox2.Controls.Add(this.comboBox1);
            this.groupBox2.Controls.Add(this.button3);
            this.groupBox2.Controls.Add(this.button2);
            this.groupBox2.Controls.Add(this.label2);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.SelectionChangeCommitted += new System.EventHandler(this.comboBox1_SelectionChangeCommitted);
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.MappingButton);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // MappingButton
            // 
            resources.ApplyResources(this.MappingButton, "MappingButton");
            this.MappingButton.Name = "MappingButton";
            this.MappingButton.UseVisualStyleBackColor = true;
            this.MappingButton.Click += new System.EventHandler(this.MappingButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // MouseSettingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.button4);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MouseSettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
