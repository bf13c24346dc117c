/*
 * Drives DeviceAdditionForm against a TestMachine device table: a row of DeviceListBox is selected
 * by instance and a handler is called by name, while a Dialogs created with DialogResult.Yes
 * collects the message texts. Results are read from the listed rows, from the driver key through
 * DriverRegAccess and DriverRegAccessParts, and from each node's INF field in the devices file,
 * where '-' marks a node without a driver. Some tests rewrite that file between steps to simulate
 * an unplugged device or a node with the INF but no key.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MultiMonitorControler.RegstryAccess;
using Xunit;
using static MultiMonitorControler.Tests.Pages;

namespace MultiMonitorControler.Tests
{
    /// <summary>
    /// The Device addition page: list, install, uninstall and the test-mode state display.
    /// </summary>
    public class DeviceAdditionTests
    {
        private const string Usb = @"USB\VID_1234&PID_0001&MI_00\6&2B3C4D5E&0&0000";
        private const string Com = @"ACPI\PNP0501\1";
        /// <summary>
        /// The root node that installing on Com creates.
        /// </summary>
        private const string SerialNode = @"ROOT\HIDCLASS\0000";

        private static DeviceAdditionForm Show()
        {
            var form = new DeviceAdditionForm(null);
            // FormShow fills the list; unlike the settings page, this page is not placed in a
            // parent.
            form.FormShow();
            return form;
        }

        private static string[] Rows(DeviceAdditionForm form)
        {
            // Rows come back as text, so tests can match the bracketed instance and the status
            // suffixes.
            return Get<ListBox>(form, "DeviceListBox").Items.Cast<object>().Select(o => o.ToString()).ToArray();
        }

        /// <summary>
        /// Selects the row of inst (none when inst is null) and clicks the button's handler.
        /// </summary>
        private static void Click(DeviceAdditionForm form, string handler, string inst)
        {
            Select(form, inst);
            // Pages.Click is named in full, since this overload hides the imported one.
            Pages.Click(form, handler);
        }

        /// <summary>
        /// The installed INF field of a node in the device table.
        /// </summary>
        private static string Inf(TestMachine m, string inst)
        {
            // Field 0 is the instance and field 4 the INF; First throws when the instance is not
            // in the table.
            return m.Lines("devices").Select(l => l.Split('\t')).First(f => f[0] == inst)[4];
        }

        [Fact]
        public void ShowListsCandidatesAndRepairsAnEntryWhoseDeviceIsGone()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                // Before any install the list has two candidates, the USB controller and the COM
                // port, and no message is shown.
                var form = Show();
                string[] rows = Rows(form);
                Assert.Equal(2, rows.Length);
                Assert.Contains(rows, r => r.StartsWith("USB touch controller") && r.Contains("[" + Usb + "]"));
                Assert.Contains(rows, r => r.Contains("[" + Com + "]"));
                Assert.Empty(d.Texts);

                // A serial driver entry whose node has gone: the refresh marks the port failing.
                var stale = new DriverRegAccess(@"ROOT\HIDCLASS\0005");
                stale.CreateKey();
                stale.PortEntry = Com;
                // The refresh flags the entry and marks the Com row as failing.
                Click(form, "DeviceListUpdate_Click", null);
                Assert.True(form.getRegEntryStateNG);
                Assert.Contains(Rows(form), r => r.Contains("[" + Com + "]") && r.EndsWith(Properties.Resources.InstallIsFailing));

                // FormShow offers a repair, which the Yes answer accepts: the stale key is removed
                // and the rows return to those of the start.
                form.FormShow();
                Assert.Contains(Properties.Resources.DoYouWantToTryToRepairRegistryInformation, d.Texts[0]);
                Assert.Equal(Properties.Resources.RepairOfRegistryInformationHasBeenCompleted, d.Texts[1]);
                Assert.False(stale.CheckKey());
                Assert.True(form.getDataState);
                Assert.Equal(rows, Rows(form));

                // A node carrying the driver's INF without its entry: the page warns of an unknown device.
                File.WriteAllLines(Path.Combine(m.State, "devices"), m.Lines("devices").Select(l => l.StartsWith(Usb + "\t") ? l.Replace("\t0\t-\t-\t", "\t0\tTouchFilter.inf\t-\t") : l));
                // The page flags the device list, and its last message asks the user to uninstall
                // the unknown device.
                form.FormShow();
                Assert.True(form.getDeviceListStateNG);
                Assert.Contains(Properties.Resources.ForAnUnknownDeviceUninstallItInTheAddDeviceScreen, d.Texts.Last());
            }
        }

        [Fact]
        public void InstallWritesTheKeyAndInstallsTheDriverOnUsbAndCom()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                var form = Show();
                // The key takes the install defaults: Touch.mfd, monitor 1, and controller and
                // device type 0.
                Click(form, "Install_Click", Usb);
                var reg = new DriverRegAccess(Usb);
                Assert.Equal("Touch.mfd", reg.RegFileEntry);
                Assert.Equal(1, reg.MoniIDEntry);
                Assert.Equal(0, reg.ControllerTypeEntry);
                Assert.Equal(0, reg.DeviceTypeEntry);
                // The default template puts the controller on the Touch (type 1) and Mouse (type 4) pages.
                Assert.Equal(1, new DriverRegAccessParts(Usb).FindPartsType(new[] { 1 }));
                Assert.Equal(4, new DriverRegAccessParts(Usb).FindPartsType(new[] { 4 }));
                // The filter INFs go on the interface node and on its COL03 collection node.
                Assert.EndsWith(@"driver\TouchFilter.inf", Inf(m, Usb));
                Assert.EndsWith(@"driver\MouseFilter.inf", Inf(m, @"HID\VID_1234&PID_0001&MI_00&COL03\7&3C4D5E6F&0&0002"));
                Assert.Contains(Rows(form), r => r.Contains("[" + Usb + "]") && r.Contains(" : 1)"));
                Assert.StartsWith(Properties.Resources.InstallHasBeenCompleted, d.Texts.Last());

                // A COM port gets a new root node carrying the serial INF, its key naming the port.
                Click(form, "Install_Click", Com);
                var serial = new DriverRegAccess(SerialNode);
                Assert.Equal(Com, serial.PortEntry);
                // The second install takes monitor 2 and device type 1.
                Assert.Equal(2, serial.MoniIDEntry);
                Assert.Equal(1, serial.DeviceTypeEntry);
                Assert.EndsWith(@"driver\TouchFilter_Atouch.inf", Inf(m, SerialNode));
                Assert.Contains(Rows(form), r => r.Contains("[" + SerialNode + "]"));

                // The port now has the driver: installing it again is refused.
                int shown = d.Texts.Count;
                Click(form, "Install_Click", Com);
                Assert.StartsWith(Properties.Resources.DeviceToBeInstalledIsNotSelected, d.Texts.Last());
                Assert.Equal(shown + 1, d.Texts.Count);
            }
        }

        [Fact]
        public void InstallStopsBeforeAnyChangeWithoutSelectionOrTemplate()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                var form = Show();
                // With no row selected, this gives the first refusal.
                Click(form, "Install_Click", null);
                string mfd = Path.Combine(new AppInformation.AppInfo().getMfdPath, "Touch.mfd");
                // Moving the template away makes the install fail; the finally restores it so
                // later tests find it.
                File.Move(mfd, mfd + ".away");
                try
                {
                    Click(form, "Install_Click", Usb);
                }
                finally
                {
                    File.Move(mfd + ".away", mfd);
                }
                // Both refusals come before any change: there is no key and the INF is still '-'.
                Assert.Equal(2, d.Texts.Count);
                Assert.StartsWith(Properties.Resources.DeviceToBeInstalledIsNotSelected, d.Texts[0]);
                Assert.StartsWith(Properties.Resources.RegistryConfigurationFileForInitialRegistryIsNotFound, d.Texts[1]);
                Assert.False(new DriverRegAccess(Usb).CheckKey());
                Assert.Equal("-", Inf(m, Usb));
            }
        }

        [Fact]
        public void UninstallReturnsTheListAndTheRegistryToTheStart()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                var form = Show();
                string[] start = Rows(form);
                Click(form, "Install_Click", Usb);

                // The controller unplugged after the list was read: the uninstall fails and keeps the key.
                string[] table = m.Lines("devices");
                // Only the Usb node's status field is zeroed; the saved table restores it below.
                File.WriteAllLines(Path.Combine(m.State, "devices"), table.Select(l => l.StartsWith(Usb + "\t") ? l.Replace("\t0x0000000A\t", "\t0x00000000\t") : l));
                Click(form, "Uninstall_Click", Usb);
                Assert.StartsWith(Properties.Resources.UninstallFailed, d.Texts.Last());
                Assert.True(new DriverRegAccess(Usb).CheckKey());

                File.WriteAllLines(Path.Combine(m.State, "devices"), table);
                Click(form, "DeviceListUpdate_Click", null);
                Click(form, "Uninstall_Click", Usb);
                Assert.StartsWith(Properties.Resources.UninstallHasBeenCompleted, d.Texts.Last());
                Assert.False(new DriverRegAccess(Usb).CheckKey());
                Assert.Equal("-", Inf(m, Usb));
                // The rows are compared sorted, so only their order may differ from the start.
                Assert.Equal(start.OrderBy(r => r), Rows(form).OrderBy(r => r));

                // A candidate without the driver cannot be uninstalled.
                Click(form, "Uninstall_Click", Usb);
                Assert.Equal(Properties.Resources.DeviceToBeUninstalledIsNotSelected, d.Texts.Last());
            }
        }

        [Fact]
        public void UninstallOfADisabledControllerAsksAndLeavesItWorking()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                var form = Show();
                string[] start = Rows(form);
                Click(form, "Install_Click", Usb);
                // Disables the installed node directly; the refresh then ends its row with the
                // Invalidated text.
                Unmanaged.UnmanagedControler.exDevMgrDeviceDisable(Usb);
                Click(form, "DeviceListUpdate_Click", null);
                Assert.Contains(Rows(form), r => r.Contains("[" + Usb + "]") && r.EndsWith(Properties.Resources.Invalidated));

                // The not-operating warning is second to last and the completion message last, so
                // the uninstall goes on after the warning.
                Click(form, "Uninstall_Click", Usb);
                Assert.StartsWith(Properties.Resources.TheSelectedDeviceIsNotOperatingProperly, d.Texts[d.Texts.Count - 2]);
                Assert.StartsWith(Properties.Resources.UninstallHasBeenCompleted, d.Texts.Last());
                Assert.Equal(start.OrderBy(r => r), Rows(form).OrderBy(r => r));
            }
        }

        [Fact]
        public void TestModeShowsTheChildrenStatusDuringInstallAndUninstall()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                var form = Show();
                // In this mode the list shows the device and its children with their status
                // instead of the candidates.
                form.StateCheckMode = true;
                Click(form, "Install_Click", Usb);
                string[] rows = Rows(form);
                // Row 0 names the installed device, and each of the three rows after it shows the
                // same status; the last one is the COL03 node.
                Assert.Equal(" DEVICE : " + Usb, rows[0]);
                Assert.Equal(4, rows.Length);
                Assert.All(rows.Skip(1), r => Assert.Contains(" ST:0x0000000A PROB:0x00000000 CR:0x00000000 CHK:True", r));
                Assert.Contains(@"INST:HID\VID_1234&PID_0001&MI_00&COL03\7&3C4D5E6F&0&0002", rows[3]);

                // After the uninstall, the header names the parent USB node and Usb appears among
                // its children.
                Click(form, "DeviceListUpdate_Click", null);
                Click(form, "Uninstall_Click", Usb);
                Assert.Equal(@" DEVICE : USB\VID_1234&PID_0001\5&1A2B3C4D&0&1", Rows(form)[0]);
                Assert.Contains(Rows(form), r => r.Contains("INST:" + Usb + " ST:0x0000000A"));
            }
        }
    }
}
