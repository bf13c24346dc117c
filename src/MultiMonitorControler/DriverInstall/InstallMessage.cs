/*
 * Shows the message boxes of the driver install flow, all titled TITLE_Install. Each method joins
 * localized resource strings with newlines, with an empty line setting off the closing advice, and
 * shows them with a warning, question, information or error icon. The two query methods block
 * until the user answers and return true only for Yes. The other methods return nothing.
 */
using System.Windows.Forms;

namespace MultiMonitorControler.DriverInstall
{
    class InstallMessage
    {
        public InstallMessage()
        {
        }

        public void InstallNotSelect()
        {
            string msg = "";
            msg += Properties.Resources.DeviceToBeInstalledIsNotSelected + "\n";
            msg += Properties.Resources.SelectTouchPanelControllerOrCOMPort + "\n";

            System.Windows.Forms.MessageBox.Show(msg,
                Properties.Resources.TITLE_Install,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning
                );
        }

        /// <summary>
        /// Warning for a selected device that is not working. Unlike the error messages, it has no
        /// blank separator line.
        /// </summary>
        public void InstallNotStart()
        {
            string msg = "";
            msg += Properties.Resources.TheSelectedDeviceIsNotOperatingProperly + "\n";
            msg += Properties.Resources.PleaseCheckDeviceConnections + "\n";

            System.Windows.Forms.MessageBox.Show(msg,
                Properties.Resources.TITLE_Install,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning
                );
        }

        public bool InstallQueryStart()
        {
            // Only Yes starts the install; No gives false.
            if (DialogResult.Yes == System.Windows.Forms.MessageBox.Show(
                Properties.Resources.DoYouWantToStartInstall,
                Properties.Resources.TITLE_Install,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question))
            {
                return true;
            }
            return false;
        }

        public bool InstallMouseQueryStart()
        {
            // Same Yes/No rule as InstallQueryStart, with the mouse install question text.
            if (DialogResult.Yes == System.Windows.Forms.MessageBox.Show(
                Properties.Resources.DoYouWantToStartMouseInstall,
                Properties.Resources.TITLE_Install,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question))
            {
                return true;
            }
            return false;
        }

        public void InstallFinish()
        {
            string msg = "";
            msg += Properties.Resources.InstallHasBeenCompleted + "\n";
            msg += "\n";
            msg += Properties.Resources.PleaseRestartThePC + "\n";

            System.Windows.Forms.MessageBox.Show(msg,
                Properties.Resources.TITLE_Install,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information
                );
        }
        /// <summary>
        /// Shows the same text and icon as InstallFinish.
        /// </summary>
        public void InstallReboot()
        {
            string msg = "";
            msg += Properties.Resources.InstallHasBeenCompleted + "\n";
            msg += "\n";
            msg += Properties.Resources.PleaseRestartThePC + "\n";

            System.Windows.Forms.MessageBox.Show(msg,
                Properties.Resources.TITLE_Install,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information
                );
        }

        /// <summary>
        /// Shown when the configuration file is missing. It ends by asking the user to reinstall
        /// the setting tool rather than to restart.
        /// </summary>
        public void InstallInfFileNone()
        {
            string msg = "";
            msg += Properties.Resources.ConfigurationFileIsNotFound + "\n";
            msg += "\n";
            msg += Properties.Resources.PleaseReinstallTheSettingTool + "\n";

            System.Windows.Forms.MessageBox.Show(msg,
                Properties.Resources.TITLE_Install,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error
                );
        }

        /// <summary>
        /// Same layout as InstallInfFileNone, but for the missing initial registry configuration
        /// file.
        /// </summary>
        public void InstallDefaultRegFile()
        {
            string msg = "";
            msg += Properties.Resources.RegistryConfigurationFileForInitialRegistryIsNotFound + "\n";
            msg += "\n";
            msg += Properties.Resources.PleaseReinstallTheSettingTool + "\n";

            System.Windows.Forms.MessageBox.Show(msg,
                Properties.Resources.TITLE_Install,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error
                );
        }


        /// <summary>
        /// The only failure message that ends with a restart request instead of a reinstall
        /// request.
        /// </summary>
        public void InstallError()
        {
            string msg = "";
            msg += Properties.Resources.InstallFailed + "\n";
            msg += "\n";
            msg += Properties.Resources.PleaseRestartThePC + "\n";

            System.Windows.Forms.MessageBox.Show(msg,
                Properties.Resources.TITLE_Install,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error
                );
        }
        /// <summary>
        /// Used when the driver install was refused or its publisher could not be validated. The
        /// text says part of the install is being uninstalled and then asks for a restart, with
        /// blank lines between the three parts.
        /// </summary>
        public void InstallCancel()
        {
            string msg = "";
            msg += Properties.Resources.EitherDoNotInstallWasSelectedInWindowsSecurityOrFailedToValidatePublisherOfDriver + "\n";
            msg += "\n";
            msg += Properties.Resources.PartOfInstallIsBeingUninstalled + "\n";
            msg += "\n";
            msg += Properties.Resources.PleaseRestartThePC + "\n";

            System.Windows.Forms.MessageBox.Show(msg,
                Properties.Resources.TITLE_Install,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error
                );
        }
    }
}
