namespace MultiMonitorControler
{
    partial class DeviceStateForm
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceStateForm));
            this.button2 = new System.Windows.Forms.Button();
            this.DeviceListBox = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.MaintenanceBtn = new System.Windows.Forms.Button();
            this.DeviceRestartBtn = new System.Windows.Forms.Button();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.DeviceListUpdate_Click);
            // 
            // DeviceListBox
            // 
            resources.ApplyResources(this.DeviceListBox, "DeviceListBox");
            this.DeviceListBox.FormattingEnabled = true;
            this.DeviceListBox.Name = "DeviceListBox";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.MaintenanceBtn);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // MaintenanceBtn
            // 
            resources.ApplyResources(this.MaintenanceBtn, "MaintenanceBtn");
            this.MaintenanceBtn.Name = "MaintenanceBtn";
            this.MaintenanceBtn.UseVisualStyleBackColor = true;
            this.MaintenanceBtn.Click += new System.EventHandler(this.MaintenanceBtn_Click);
            // 
            // DeviceRestartBtn
            // 
            resources.ApplyResources(this.DeviceRestartBtn, "DeviceRestartBtn");
            this.DeviceRestartBtn.Name = "DeviceRestartBtn";
            this.DeviceRestartBtn.UseVisualStyleBackColor = true;
            this.DeviceRestartBtn.Click += new System.EventHandler(this.DeviceRestart_Click);
            // 
            // DeviceStateForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.DeviceListBox);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.DeviceRestartBtn);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeviceStateForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ListBox DeviceListBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button MaintenanceBtn;
        private System.Windows.Forms.Button DeviceRestartBtn;
    }
}
