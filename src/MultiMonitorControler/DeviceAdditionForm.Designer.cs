using MultiMonitorControler.DriverInstall;
using MultiMonitorControler.DriverUninstall;
using MultiMonitorControler.ProcessControler;

namespace MultiMonitorControler
{
    partial class DeviceAdditionForm : Panels.BaseForm
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用されているリソースをすべてクリーンアップします。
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
        ///  コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceAdditionForm));
            this.label1 = new System.Windows.Forms.Label();
            this.DeviceListBox = new System.Windows.Forms.ListBox();
            this.InstallBtn = new System.Windows.Forms.Button();
            this.UninstallBtn = new System.Windows.Forms.Button();
            this.DeviceListUpdateBtn = new System.Windows.Forms.Button();
            this.InstallBgWorker = new System.ComponentModel.BackgroundWorker();
            this.UninstallBgWorker = new System.ComponentModel.BackgroundWorker();
            this.ProgressBgWorker = new System.ComponentModel.BackgroundWorker();
            this.MaintenanceBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // DeviceListBox
            // 
            resources.ApplyResources(this.DeviceListBox, "DeviceListBox");
            this.DeviceListBox.FormattingEnabled = true;
            this.DeviceListBox.Name = "DeviceListBox";
            // 
            // InstallBtn
            // 
            resources.ApplyResources(this.InstallBtn, "InstallBtn");
            this.InstallBtn.Name = "InstallBtn";
            this.InstallBtn.UseVisualStyleBackColor = true;
            this.InstallBtn.Click += new System.EventHandler(this.Install_Click);
            // 
            // UninstallBtn
            // 
            resources.ApplyResources(this.UninstallBtn, "UninstallBtn");
            this.UninstallBtn.Name = "UninstallBtn";
            this.UninstallBtn.UseVisualStyleBackColor = true;
            this.UninstallBtn.Click += new System.EventHandler(this.Uninstall_Click);
            // 
            // DeviceListUpdateBtn
            // 
            resources.ApplyResources(this.DeviceListUpdateBtn, "DeviceListUpdateBtn");
            this.DeviceListUpdateBtn.Name = "DeviceListUpdateBtn";
            this.DeviceListUpdateBtn.UseVisualStyleBackColor = true;
            this.DeviceListUpdateBtn.Click += new System.EventHandler(this.DeviceListUpdate_Click);
            // 
            // InstallBgWorker
            // 
            this.InstallBgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.InstallBgWorker_DoWork);
            // 
            // UninstallBgWorker
            // 
            this.UninstallBgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.UninstallBgWorker_DoWork);
            // 
            // MaintenanceBtn
            // 
            resources.ApplyResources(this.MaintenanceBtn, "MaintenanceBtn");
            this.MaintenanceBtn.Name = "MaintenanceBtn";
            this.MaintenanceBtn.UseVisualStyleBackColor = true;
            this.MaintenanceBtn.Click += new System.EventHandler(this.MaintenanceBtn_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.MaintenanceBtn);
            this.Controls.Add(this.DeviceListUpdateBtn);
            this.Controls.Add(this.UninstallBtn);
            this.Controls.Add(this.InstallBtn);
            this.Controls.Add(this.DeviceListBox);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeviceAdditionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// ラベル1
        /// </summary>
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// リストボックス
        /// </summary>
        private System.Windows.Forms.ListBox DeviceListBox;
        /// <summary>
        /// インストールボタン
        /// </summary>
        private System.Windows.Forms.Button InstallBtn;
        /// <summary>
        /// アンインストールボタン
        /// </summary>
        private System.Windows.Forms.Button UninstallBtn;
        /// <summary>
        /// リストボックス更新ボタン
        /// </summary>
        private System.Windows.Forms.Button DeviceListUpdateBtn;

        /// <summary>
        /// バックグラウンドプロセス：インストール
        /// </summary>
        private System.ComponentModel.BackgroundWorker InstallBgWorker;
        /// <summary>
        /// バックグラウンドプロセス：アンインストール
        /// </summary>
        private System.ComponentModel.BackgroundWorker UninstallBgWorker;
        /// <summary>
        /// バックグラウンドプロセス：通常画面表示
        /// </summary>
        private System.ComponentModel.BackgroundWorker ProgressBgWorker;

        private System.Windows.Forms.Button MaintenanceBtn;
    }
}
