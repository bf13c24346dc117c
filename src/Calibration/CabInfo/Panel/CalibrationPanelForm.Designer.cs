namespace Calibration.CabInfo.Panel
{
    partial class CalibrationPanelForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationPanelForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.MouseDeviceLabel = new System.Windows.Forms.Label();
            this.CabConfirmtLabel = new System.Windows.Forms.Label();
            this.MouseMappingLabel = new System.Windows.Forms.Label();
            this.CabInputLabel = new System.Windows.Forms.Label();
            this.MouseDeviceNameLabel = new System.Windows.Forms.Label();
            this.CabPrevConfirmtLabel = new System.Windows.Forms.Label();
            this.NextBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.ResetBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            // 
            // MouseDeviceLabel
            // 
            resources.ApplyResources(this.MouseDeviceLabel, "MouseDeviceLabel");
            this.MouseDeviceLabel.Name = "MouseDeviceLabel";
            // 
            // CabConfirmtLabel
            // 
            resources.ApplyResources(this.CabConfirmtLabel, "CabConfirmtLabel");
            this.CabConfirmtLabel.Name = "CabConfirmtLabel";
            // 
            // MouseMappingLabel
            // 
            resources.ApplyResources(this.MouseMappingLabel, "MouseMappingLabel");
            this.MouseMappingLabel.Name = "MouseMappingLabel";
            // 
            // CabInputLabel
            // 
            resources.ApplyResources(this.CabInputLabel, "CabInputLabel");
            this.CabInputLabel.Name = "CabInputLabel";
            // 
            // MouseDeviceNameLabel
            // 
            resources.ApplyResources(this.MouseDeviceNameLabel, "MouseDeviceNameLabel");
            this.MouseDeviceNameLabel.Name = "MouseDeviceNameLabel";
            // 
            // CabPrevConfirmtLabel
            // 
            resources.ApplyResources(this.CabPrevConfirmtLabel, "CabPrevConfirmtLabel");
            this.CabPrevConfirmtLabel.Name = "CabPrevConfirmtLabel";
            // 
            // NextBtn
            // 
            resources.ApplyResources(this.NextBtn, "NextBtn");
            this.NextBtn.Name = "NextBtn";
            this.NextBtn.UseVisualStyleBackColor = true;
            this.NextBtn.Click += new System.EventHandler(this.NextBtn_Click);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // ResetBtn
            // 
            resources.ApplyResources(this.ResetBtn, "ResetBtn");
            this.ResetBtn.Name = "ResetBtn";
            this.ResetBtn.UseVisualStyleBackColor = true;
            this.ResetBtn.Click += new System.EventHandler(this.ResetBtn_Click);
            // 
            // CalibrationPanelForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ControlBox = false;
            this.Controls.Add(this.ResetBtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.NextBtn);
            this.Controls.Add(this.CabPrevConfirmtLabel);
            this.Controls.Add(this.MouseDeviceNameLabel);
            this.Controls.Add(this.CabInputLabel);
            this.Controls.Add(this.MouseMappingLabel);
            this.Controls.Add(this.CabConfirmtLabel);
            this.Controls.Add(this.MouseDeviceLabel);
            this.Controls.Add(this.pictureBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalibrationPanelForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.monPanelForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.monPanelForm_Paint);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.monPanelForm_FormClosed);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.monPanelForm_MouseDown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.monPanelForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label MouseDeviceLabel;
        private System.Windows.Forms.Label CabConfirmtLabel;
        private System.Windows.Forms.Label MouseMappingLabel;
        private System.Windows.Forms.Label CabInputLabel;
        private System.Windows.Forms.Label MouseDeviceNameLabel;
        private System.Windows.Forms.Label CabPrevConfirmtLabel;
        private System.Windows.Forms.Button NextBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button ResetBtn;
    }
}
