namespace MultiMonitorControler
{
	partial class MainForm
	{
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		/// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.DeviceAdditionBtn = new System.Windows.Forms.Button();
			this.MonitorSettingBtn = new System.Windows.Forms.Button();
			this.BasicSettingBtn = new System.Windows.Forms.Button();
			this.DeviceStateBtn = new System.Windows.Forms.Button();
			this.ToolInfomationBtn = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.TouchSettingBtn = new System.Windows.Forms.Button();
			this.MouseSettingBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// DeviceAdditionBtn
			// 
			this.DeviceAdditionBtn.AccessibleDescription = null;
			this.DeviceAdditionBtn.AccessibleName = null;
			resources.ApplyResources(this.DeviceAdditionBtn, "DeviceAdditionBtn");
			this.DeviceAdditionBtn.BackColor = System.Drawing.SystemColors.Control;
			this.DeviceAdditionBtn.BackgroundImage = null;
			this.DeviceAdditionBtn.Font = null;
			this.DeviceAdditionBtn.Name = "DeviceAdditionBtn";
			this.DeviceAdditionBtn.UseVisualStyleBackColor = true;
			this.DeviceAdditionBtn.Click += new System.EventHandler(this.Button_Click);
			// 
			// MonitorSettingBtn
			// 
			this.MonitorSettingBtn.AccessibleDescription = null;
			this.MonitorSettingBtn.AccessibleName = null;
			resources.ApplyResources(this.MonitorSettingBtn, "MonitorSettingBtn");
			this.MonitorSettingBtn.BackgroundImage = null;
			this.MonitorSettingBtn.Font = null;
			this.MonitorSettingBtn.Name = "MonitorSettingBtn";
			this.MonitorSettingBtn.UseVisualStyleBackColor = true;
			this.MonitorSettingBtn.Click += new System.EventHandler(this.Button_Click);
			// 
			// BasicSettingBtn
			// 
			this.BasicSettingBtn.AccessibleDescription = null;
			this.BasicSettingBtn.AccessibleName = null;
			resources.ApplyResources(this.BasicSettingBtn, "BasicSettingBtn");
			this.BasicSettingBtn.BackgroundImage = null;
			this.BasicSettingBtn.Font = null;
			this.BasicSettingBtn.Name = "BasicSettingBtn";
			this.BasicSettingBtn.UseVisualStyleBackColor = true;
			this.BasicSettingBtn.Click += new System.EventHandler(this.Button_Click);
			// 
			// DeviceStateBtn
			// 
			this.DeviceStateBtn.AccessibleDescription = null;
			this.DeviceStateBtn.AccessibleName = null;
			resources.ApplyResources(this.DeviceStateBtn, "DeviceStateBtn");
			this.DeviceStateBtn.BackgroundImage = null;
			this.DeviceStateBtn.Font = null;
			this.DeviceStateBtn.Name = "DeviceStateBtn";
			this.DeviceStateBtn.UseVisualStyleBackColor = true;
			this.DeviceStateBtn.Click += new System.EventHandler(this.Button_Click);
			// 
			// ToolInfomationBtn
			// 
			this.ToolInfomationBtn.AccessibleDescription = null;
			this.ToolInfomationBtn.AccessibleName = null;
			resources.ApplyResources(this.ToolInfomationBtn, "ToolInfomationBtn");
			this.ToolInfomationBtn.BackgroundImage = null;
			this.ToolInfomationBtn.Font = null;
			this.ToolInfomationBtn.Name = "ToolInfomationBtn";
			this.ToolInfomationBtn.UseVisualStyleBackColor = true;
			this.ToolInfomationBtn.Click += new System.EventHandler(this.Button_Click);
			// 
			// panel1
			// 
			this.panel1.AccessibleDescription = null;
			this.panel1.AccessibleName = null;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackgroundImage = null;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Font = null;
			this.panel1.Name = "panel1";
			// 
			// TouchSettingBtn
			// 
			this.TouchSettingBtn.AccessibleDescription = null;
			this.TouchSettingBtn.AccessibleName = null;
			resources.ApplyResources(this.TouchSettingBtn, "TouchSettingBtn");
			this.TouchSettingBtn.BackgroundImage = null;
			this.TouchSettingBtn.Font = null;
			this.TouchSettingBtn.Name = "TouchSettingBtn";
			this.TouchSettingBtn.UseVisualStyleBackColor = true;
			this.TouchSettingBtn.Click += new System.EventHandler(this.Button_Click);
			// 
			// MouseSettingBtn
			// 
			this.MouseSettingBtn.AccessibleDescription = null;
			this.MouseSettingBtn.AccessibleName = null;
			resources.ApplyResources(this.MouseSettingBtn, "MouseSettingBtn");
			this.MouseSettingBtn.BackgroundImage = null;
			this.MouseSettingBtn.Font = null;
			this.MouseSettingBtn.Name = "MouseSettingBtn";
			this.MouseSettingBtn.UseVisualStyleBackColor = true;
			this.MouseSettingBtn.Click += new System.EventHandler(this.Button_Click);
			// 
			// MainForm
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.MouseSettingBtn);
			this.Controls.Add(this.TouchSettingBtn);
			this.Controls.Add(this.BasicSettingBtn);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.ToolInfomationBtn);
			this.Controls.Add(this.DeviceStateBtn);
			this.Controls.Add(this.MonitorSettingBtn);
			this.Controls.Add(this.DeviceAdditionBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Button DeviceAdditionBtn;
		private System.Windows.Forms.Button MonitorSettingBtn;
		private System.Windows.Forms.Button BasicSettingBtn;
		private System.Windows.Forms.Button DeviceStateBtn;
		private System.Windows.Forms.Button ToolInfomationBtn;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button TouchSettingBtn;
		private System.Windows.Forms.Button MouseSettingBtn;
	}
}
