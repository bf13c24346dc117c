namespace MultiMonitorControler
{
    partial class TouchSettingForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TouchSettingForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.TabletPCBtn = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.PenAndTouchBtn = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.CalibrationConfirmBtn = new System.Windows.Forms.Button();
            this.EPRomWriteCheckBox = new System.Windows.Forms.CheckBox();
            this.CalibrationResetBtn = new System.Windows.Forms.Button();
            this.CablibrationMessageLabel = new System.Windows.Forms.Label();
            this.CalibrationExecuteBtn = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.TabletPCBtn);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // TabletPCBtn
            // 
            resources.ApplyResources(this.TabletPCBtn, "TabletPCBtn");
            this.TabletPCBtn.Name = "TabletPCBtn";
            this.TabletPCBtn.UseVisualStyleBackColor = true;
            this.TabletPCBtn.Click += new System.EventHandler(this.TabbletPCBtn_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.PenAndTouchBtn);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // PenAndTouchBtn
            // 
            resources.ApplyResources(this.PenAndTouchBtn, "PenAndTouchBtn");
            this.PenAndTouchBtn.Name = "PenAndTouchBtn";
            this.PenAndTouchBtn.UseVisualStyleBackColor = true;
            this.PenAndTouchBtn.Click += new System.EventHandler(this.PenAndTouchBtn_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.CalibrationConfirmBtn);
            this.groupBox3.Controls.Add(this.EPRomWriteCheckBox);
            this.groupBox3.Controls.Add(this.CalibrationResetBtn);
            this.groupBox3.Controls.Add(this.CablibrationMessageLabel);
            this.groupBox3.Controls.Add(this.CalibrationExecuteBtn);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // CalibrationConfirmBtn
            // 
            resources.ApplyResources(this.CalibrationConfirmBtn, "CalibrationConfirmBtn");
            this.CalibrationConfirmBtn.Name = "CalibrationConfirmBtn";
            this.CalibrationConfirmBtn.UseVisualStyleBackColor = true;
            this.CalibrationConfirmBtn.Click += new System.EventHandler(this.CalibrationConfirmBtn_Click);
            // 
            // EPRomWriteCheckBox
            // 
            resources.ApplyResources(this.EPRomWriteCheckBox, "EPRomWriteCheckBox");
            this.EPRomWriteCheckBox.Name = "EPRomWriteCheckBox";
            this.EPRomWriteCheckBox.UseVisualStyleBackColor = true;
            this.EPRomWriteCheckBox.CheckedChanged += new System.EventHandler(this.EPRomWriteCheckBox_CheckedChanged);
            // 
            // CalibrationResetBtn
            // 
            resources.ApplyResources(this.CalibrationResetBtn, "CalibrationResetBtn");
            this.CalibrationResetBtn.Name = "CalibrationResetBtn";
            this.CalibrationResetBtn.UseVisualStyleBackColor = true;
            this.CalibrationResetBtn.Click += new System.EventHandler(this.CalibrationResetBtn_Click);
            // 
            // CablibrationMessageLabel
            // 
            resources.ApplyResources(this.CablibrationMessageLabel, "CablibrationMessageLabel");
            this.CablibrationMessageLabel.Name = "CablibrationMessageLabel";
            // 
            // CalibrationExecuteBtn
            // 
            resources.ApplyResources(this.CalibrationExecuteBtn, "CalibrationExecuteBtn");
            this.CalibrationExecuteBtn.Name = "CalibrationExecuteBtn";
            this.CalibrationExecuteBtn.UseVisualStyleBackColor = true;
            this.CalibrationExecuteBtn.Click += new System.EventHandler(this.CalibrationExecuteBtn_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.SelectionChangeCommitted += new System.EventHandler(this.comboBox1_SelectionChangeCommitted);
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // TouchSettingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TouchSettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button TabletPCBtn;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button PenAndTouchBtn;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label CablibrationMessageLabel;
        private System.Windows.Forms.Button CalibrationExecuteBtn;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Button CalibrationResetBtn;
        private System.Windows.Forms.CheckBox EPRomWriteCheckBox;
        private System.Windows.Forms.Button CalibrationConfirmBtn;
    }
}
