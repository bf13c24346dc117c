/*
 * Shows a page holding one auto-sized label. The constructor builds the label and turns the form
 * into a child page, and FormShow rewrites the label from the application settings each time it is
 * called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MultiMonitorControler.Properties;

namespace MultiMonitorControler
{
    /// <summary>
    /// Tool information page: the configuration and driver versions, the build ID and the
    /// copyright from the settings.
    /// </summary>
    public class ToolInfomationForm : Panels.BaseForm
    {
        private Label infoLabel;

        public ToolInfomationForm()
        {
            this.infoLabel = new Label();
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Location = new Point(24, 24);
            this.infoLabel.AutoSize = true;
            this.Controls.Add(this.infoLabel);
            this.Name = "ToolInfomationForm";
            // Makes this form a hidden, borderless child so that a panel can host it.
            base.initialization(this);
        }

        public override bool FormShow()
        {
            this.infoLabel.Text =
                "Configuration version: " + Settings.Default.ProjectConfigVer + Environment.NewLine +
                "Driver version: " + Settings.Default.ProjectDriverVer + Environment.NewLine +
                "Build ID: " + Settings.Default.ProjectBuldID + Environment.NewLine +
                Settings.Default.ProjectCopyright;
            return true;
        }
    }
}
