/*
 * Shows the message boxes of the driver uninstall flow, all titled TITLE_Uninstall. Notices are
 * built from localized resource strings joined by newlines, and the two query methods return true
 * only when the user presses Yes.
 */
using System.Windows.Forms;

namespace MultiMonitorControler.DriverUninstall
{
    class UninstallMessage
    {
        public UninstallMessage()
        {
        }

        /// <summary>
        /// A single resource string is shown as it is, with no newline appended.
        /// </summary>
        public void UninstallNotSelect()
        {
            System.Windows.Forms.MessageBox.Show(
                Properties.Resources.DeviceToBeUninstalledIsNotSelected,
                Properties.Resources.TITLE_Uninstall,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning
                );
        }

        /// <summary>
        /// Used when the selected device is not working. The box states the problem and then asks
        /// whether to uninstall, so true means the user chose to continue despite the problem.
        /// </summary>
        public bool UninstallQueryNotStart()
        {
            string msg = "";
            msg += Properties.Resources.TheSelectedDeviceIsNotOperatingProperly + "\n";
            msg += "\n";
            msg += Properties.Resources.DoYouWantToStartUninstall + "\n";

            if (DialogResult.Yes == System.Windows.Forms.MessageBox.Show(
                msg,
                Properties.Resources.TITLE_Uninstall,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Plain uninstall question with no device problem text; only Yes gives true.
        /// </summary>
        public bool UninstallQueryStart()
        {
            if (DialogResult.Yes == System.Windows.Forms.MessageBox.Show(
                Properties.Resources.DoYouWantToStartUninstall,
                Properties.Resources.TITLE_Uninstall,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question))
            {
                return true;
            }
            return false;
        }

        public void UninstallFinish()
        {
            string msg = "";
            msg += Properties.Resources.UninstallHasBeenCompleted + "\n";
            msg += "\n";
            msg += Properties.Resources.PleaseRestartThePC + "\n";

            System.Windows.Forms.MessageBox.Show(
                msg,
                Properties.Resources.TITLE_Uninstall,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information
                );
        }

        public void UninstallError()
        {
            string msg = "";
            msg += Properties.Resources.UninstallFailed + "\n";
            msg += "\n";
            msg += Properties.Resources.PleaseRestartThePC + "\n";

            System.Windows.Forms.MessageBox.Show(
                msg,
                Properties.Resources.TITLE_Uninstall,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error
                );
        }
    }
}
