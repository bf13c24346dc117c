/*
 * Drives the Device state page against the simulated machine. Controllers are installed, and the
 * machine is then changed through the device-manager calls or by rewriting its tab-separated
 * device table. The page's rows, its message boxes and the logs of sent packets and tool runs are
 * then compared with the expected results. Dialogs answers Yes to every box and keeps their texts,
 * so a count taken before an action shows how many boxes that action raised.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MultiMonitorControler.Unmanaged;
using Xunit;
using static MultiMonitorControler.Tests.Pages;

namespace MultiMonitorControler.Tests
{
    /// <summary>
    /// The Device state page: the state list, device restart and the maintenance tool, on
    /// controllers installed by the Device addition page.
    /// </summary>
    public class DeviceStateTests
    {
        private const string Usb = @"USB\VID_1234&PID_0001&MI_00\6&2B3C4D5E&0&0000";
        private const string Col02 = @"HID\VID_1234&PID_0001&MI_00&COL02\7&3C4D5E6F&0&0001";
        private const string Col03 = @"HID\VID_1234&PID_0001&MI_00&COL03\7&3C4D5E6F&0&0002";
        private const string SerialNode = @"ROOT\HIDCLASS\0000";

        /// <summary>
        /// Makes a new page visible and fills it with FormShow before any of its rows are read.
        /// </summary>
        private static DeviceStateForm ShowState()
        {
            var form = new DeviceStateForm();
            form.Visible = true;
            form.FormShow();
            return form;
        }

        private static string Row(Form form, string inst)
        {
            // Single throws unless exactly one row carries the bracketed instance ID, so a missing
            // or doubled row fails the test.
            return Get<ListBox>(form, "DeviceListBox").Items.Cast<object>().Select(o => o.ToString()).Single(r => r.Contains("[" + inst + "]"));
        }

        /// <summary>
        /// Status word and problem code of a node in the device table.
        /// </summary>
        private static string State(TestMachine m, string inst)
        {
            // Field 0 of a table line is the instance ID, and fields 2 and 3 are the status word
            // and problem code. First throws if the node is absent. For example, a working node
            // gives "0x0000000A 0".
            string[] f = m.Lines("devices").Select(l => l.Split('\t')).First(x => x[0] == inst);
            return f[2] + " " + f[3];
        }

        [Fact]
        public void ListShowsMonitorAndNormalOrAbnormalFromTheChildren()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                Install(Usb);
                var form = ShowState();
                // The healthy row ends with the monitor name, the value 1, the normal and enabled
                // texts, and a trailing space.
                Assert.EndsWith("[" + Usb + "] (MON0001 : 1 : " + Properties.Resources.DeviceNormal + " : " +
                    Properties.Resources.CommunicationEnabled + ") ", Row(form, Usb));

                // A disabled child, then a child that failed to start.
                UnmanagedControler.exDevMgrDeviceDisable(Col02);
                // The update button reloads the list, and the check of the children now fails on
                // the disabled COL02.
                Click(form, "DeviceListUpdate_Click");
                Assert.Contains(" : " + Properties.Resources.DeviceAbnormal + " : ", Row(form, Usb));
                UnmanagedControler.exDevMgrDeviceEnable(Col02);
                // Rewrites only COL03's line, replacing its status word and problem code with
                // 0x00000400 and 10. FormShow alone then shows the controller as abnormal.
                File.WriteAllLines(Path.Combine(m.State, "devices"), m.Lines("devices").Select(l => l.StartsWith(Col03 + "\t") ? l.Replace("\t0x0000000A\t0\t", "\t0x00000400\t10\t") : l));
                form.FormShow();
                Assert.Contains(" : " + Properties.Resources.DeviceAbnormal + " : ", Row(form, Usb));
            }
        }

        [Fact]
        public void RestartDisablesRescansAndEnablesTheSelectedController()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                Install(Usb);
                // A removed child and a disabled controller, which the restart brings back.
                UnmanagedControler.exDevMgrDeviceDelete(Col02);
                UnmanagedControler.exDevMgrDeviceDisable(Usb);
                var form = ShowState();
                Assert.Contains(Properties.Resources.DeviceAbnormal, Row(form, Usb));
                // Counts the boxes already shown, so that the restart's own boxes can be found by
                // index.
                int shown = d.Texts.Count;

                // With nothing selected, the restart stops at a message.
                Click(form, "DeviceRestart_Click");
                Assert.StartsWith(Properties.Resources.DeviceIsNotSelected, d.Texts.Last());
                Select(form, Usb);
                Click(form, "DeviceRestart_Click");
                // Texts[shown] is the not-selected message, so the confirmation is the next box
                // and the completion is the last. That makes three boxes in all.
                Assert.Equal(Properties.Resources.DoYouWantToRestartTheDevice, d.Texts[shown + 1]);
                Assert.StartsWith(Properties.Resources.DeviceRestartHasBeenCompleted, d.Texts.Last());
                Assert.Equal(shown + 3, d.Texts.Count);
                // After the restart, the controller and the deleted child are back with the status
                // word and problem code of a working node.
                Assert.Equal("0x0000000A 0", State(m, Usb));
                Assert.Equal("0x0000000A 0", State(m, Col02));
                Assert.Contains(Properties.Resources.DeviceNormal, Row(form, Usb));
            }
        }

        [Fact]
        public void MaintenanceRunsTheToolOnTheComDeviceInDebugModeOrTheUsbMi01ChildOrSaysItIsMissing()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                // Installs the serial controller as well as the USB one. SerialNode is then
                // selected as the serial controller's row.
                Install(@"ACPI\PNP0501\1", Usb);
                var form = ShowState();
                Select(form, SerialNode);
                string tool = Path.Combine(new AppInformation.AppInfo().getTPMaintenanceProgramPath, "TPOffset.exe");
                // Moving the tool away makes the page report the missing file without sending any
                // packet. The finally puts the tool back even if the click throws.
                File.Move(tool, tool + ".away");
                try
                {
                    Click(form, "MaintenanceBtn_Click");
                }
                finally
                {
                    File.Move(tool + ".away", tool);
                }
                Assert.Equal(Properties.Resources.TPM_ExecuteFileNone, d.Texts.Last());
                Assert.Empty(m.Lines("packets.log"));

                int shown = d.Texts.Count;
                Click(form, "MaintenanceBtn_Click");
                // The COM controller's communication node is the child of SerialNode whose
                // instance contains "&COL02\". Its symbolic link is built by turning backslashes
                // into '#' and appending the HID interface class GUID. For example, HID\X&COL02\Y
                // becomes \\?\HID#X&COL02#Y#{...}.
                string comm = m.Lines("devices").Select(l => l.Split('\t')).Single(f => f[1] == SerialNode && f[0].Contains("&COL02\\"))[0];
                string symbol = @"\\?\" + comm.Replace('\\', '#') + "#{4d1e55b2-f16f-11cf-88cb-001111000030}";
                Assert.Equal(new[] { symbol }, m.Lines("tpoffset.log"));
                // Two packets frame the tool run, ending in 01 and then 00. Each is the symbol, a
                // tab and 128 hex digits; PadRight fills the zeros up to the symbol's length plus
                // 129. No box is shown on success.
                Assert.Equal(new[] { (symbol + "\t02FC020E01").PadRight(symbol.Length + 129, '0'), (symbol + "\t02FC020E00").PadRight(symbol.Length + 129, '0') },
                    m.Lines("packets.log"));
                Assert.Equal(shown, d.Texts.Count);

                // The USB controller: the first child of its composite parent's "&MI_01" interface,
                // with the driver mode left alone.
                Select(form, Usb);
                // The tool log gets the MI_01 child's symbol after the COM one, while the packet
                // log keeps its two lines.
                Click(form, "MaintenanceBtn_Click");
                Assert.Equal(new[] { symbol, @"\\?\HID#VID_1234&PID_0001&MI_01#7&4D5E6F70&0&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}" }, m.Lines("tpoffset.log"));
                Assert.Equal(2, m.Lines("packets.log").Length);
                Assert.Equal(shown, d.Texts.Count);
            }
        }
    }
}
