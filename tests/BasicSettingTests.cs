/*
 * Drives BasicSettingForm against a TestMachine, whose state folder holds a device table and a
 * packets.log, while a Dialogs created with DialogResult.Yes collects the texts of the message
 * boxes. Each test installs controllers through the Device addition page and shows the settings
 * page in a parent form. It then sets controls found by name through Get, or calls handlers by
 * name through Click, and checks the driver key and the last logged packet. Unreachable edits the
 * device table so a test can check that a setting is still saved while no packet leaves.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MultiMonitorControler.AppInformation;
using MultiMonitorControler.Properties;
using MultiMonitorControler.RegstryAccess;
using MultiMonitorControler.Unmanaged;
using Xunit;
using static MultiMonitorControler.Tests.Pages;

namespace MultiMonitorControler.Tests
{
    /// <summary>
    /// The Basic setting page: device choice, mirror, rotation, configuration file and its folder.
    /// </summary>
    public class BasicSettingTests
    {
        /// <summary>
        /// These are a USB controller interface instance, a COM port node, and the root node that
        /// installing on that port creates; Panel is the device path that LastPacket requires as
        /// the packet destination.
        /// </summary>
        private const string Usb = @"USB\VID_1234&PID_0001&MI_00\6&2B3C4D5E&0&0000";
        private const string Com = @"ACPI\PNP0501\1";
        private const string Serial = @"ROOT\HIDCLASS\0000";
        private const string Panel = @"\\?\HID#VID_1234&PID_0001&MI_00&COL02#7&3C4D5E6F&0&0001#{4d1e55b2-f16f-11cf-88cb-001111000030}";

        /// <summary>
        /// Installs the driver on each device through the Device addition page, as a user would, and
        /// forgets the boxes that it showed.
        /// </summary>
        private static void Install(Dialogs d, params string[] insts)
        {
            Pages.Install(insts);
            // Install shows its own messages; clearing them lets later assertions on d.Texts see
            // only this page's messages.
            d.Texts.Clear();
        }

        /// <summary>
        /// Shows the page in a shown window, as PanelControler.Change does in the main window.
        /// </summary>
        private static BasicSettingForm Show()
        {
            var form = new BasicSettingForm(null);
            ShowIn(new Form(), form);
            return form;
        }

        /// <summary>
        /// The payload of the last packet sent to the USB controller's panel, without its zero tail.
        /// </summary>
        private static string LastPacket(TestMachine m)
        {
            // A log line holds the destination path, a tab, then the payload in hex; checking the
            // path catches a packet sent to another device.
            string[] f = m.Lines("packets.log").Last().Split('\t');
            Assert.Equal(Panel, f[0]);
            return f[1].Substring(0, 12);
        }

        /// <summary>
        /// Unplugs the panel's communication collection, so no packet can reach it.
        /// </summary>
        private static void Unreachable(TestMachine m)
        {
            // Only the line of the COL02 collection node changes: its status field goes from
            // 0x0000000A to zero, and every other line is written back as it was.
            File.WriteAllLines(Path.Combine(m.State, "devices"), m.Lines("devices").Select(l => l.StartsWith(@"HID\VID_1234&PID_0001&MI_00&COL02\") ? l.Replace("\t0x0000000A\t", "\t0x00000000\t") : l));
        }

        [Fact]
        public void ShowListsTheInstalledControllersAndTheChosenOnesSettings()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                // Before any install the device box is disabled and holds one no-driver message.
                var form = Show();
                var devices = Get<ComboBox>(form, "comboBox1");
                Assert.False(devices.Enabled);
                Assert.Equal(Resources.ThereIsNoAppropriateDriver, devices.Items.Cast<string>().Single());

                // Installing on Com creates the Serial node, so its key exists for the writes
                // below, which are set away from the install defaults.
                Install(d, Usb, Com);
                var serial = new DriverRegAccessParts(Serial);
                serial.InvertedYEntry = 1;
                serial.RotationEntry = 180;
                serial.RegFileEntry = "Gone.mfd";
                // FormShow rebuilds the list with the two controllers, the COM one listed under
                // the Serial node.
                form.FormShow();
                Assert.True(devices.Enabled);
                Assert.Equal(2, devices.Items.Count);
                var files = Get<ComboBox>(form, "ConfigComboBox");
                // Setting SelectedIndex from code does not raise SelectionChangeCommitted, so the
                // handler is called by hand after choosing the item whose text brackets the
                // instance.
                Action<string> choose = inst =>
                {
                    devices.SelectedIndex = devices.Items.Cast<string>().ToList().FindIndex(s => s.Contains("[" + inst + "]"));
                    Click(form, "comboBox1_SelectionChangeCommitted");
                };

                // A freshly installed key shows Y mirror off, the first rotation button and the
                // install template Touch.mfd.
                choose(Usb);
                Assert.False(Get<CheckBox>(form, "checkBox2").Checked);
                Assert.True(Get<RadioButton>(form, "radioButton1").Checked);
                Assert.Equal("Touch.mfd", files.SelectedItem);

                // These are the values written above: InvertedY 1 checks checkBox2, and rotation
                // 180 picks radioButton3.
                choose(Serial);
                Assert.False(Get<CheckBox>(form, "checkBox1").Checked);
                Assert.True(Get<CheckBox>(form, "checkBox2").Checked);
                Assert.True(Get<RadioButton>(form, "radioButton3").Checked);
                // A registered file missing from the folder still shows, first and selected.
                Assert.Equal(new[] { "Gone.mfd", "Touch.mfd" }, files.Items.Cast<string>());
                Assert.Equal(0, files.SelectedIndex);
                // No message box appears, so the missing file is not reported.
                Assert.Empty(d.Texts);
            }
        }

        [Fact]
        public void MirrorWritesTheRegistryAndSendsTheReversePacket()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                Install(d, Usb);
                var form = Show();
                var reg = new DriverRegAccessParts(Usb);
                // Changing Checked from code runs the handler at once, which writes the key and
                // sends a packet.
                Get<CheckBox>(form, "checkBox1").Checked = true;
                Assert.Equal(1, reg.InvertedXEntry);
                Assert.Equal("02FC02090100", LastPacket(m));
                // Each packet follows the pair of mirror states (X only, X and Y, then Y only),
                // giving three different payloads.
                Get<CheckBox>(form, "checkBox2").Checked = true;
                Assert.Equal(1, reg.InvertedYEntry);
                Assert.Equal("02FC02090300", LastPacket(m));
                Get<CheckBox>(form, "checkBox1").Checked = false;
                Assert.Equal(0, reg.InvertedXEntry);
                Assert.Equal("02FC02090200", LastPacket(m));
                Assert.Empty(d.Texts);

                // The panel cannot be reached: the value is still saved, and the user is told.
                Unreachable(m);
                // An unchanged line count proves that no packet was appended.
                int sent = m.Lines("packets.log").Length;
                Get<CheckBox>(form, "checkBox1").Checked = true;
                Assert.Equal(1, reg.InvertedXEntry);
                Assert.Equal(sent, m.Lines("packets.log").Length);
                Assert.Equal(Resources.SettingSaveFaild, d.Texts.Single());
            }
        }

        [Fact]
        public void RotationWritesTheRegistryAndSendsTheRotationPacket()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                Install(d, Usb);
                var form = Show();
                var reg = new DriverRegAccessParts(Usb);
                // radioButton2 stores 90 and radioButton4 stores 270; each sends a packet that
                // differs with the angle.
                Get<RadioButton>(form, "radioButton2").Checked = true;
                Assert.Equal(90, reg.RotationEntry);
                Assert.Equal("02FC030A5A00", LastPacket(m));
                Get<RadioButton>(form, "radioButton4").Checked = true;
                Assert.Equal(270, reg.RotationEntry);
                Assert.Equal("02FC030A0E01", LastPacket(m));
                Assert.Empty(d.Texts);
            }
        }

        [Fact]
        public void RegisterImportsTheChosenTemplateInPlaceOfTheOldOne()
        {
            // A second template in the mfd folder, with Port, MonitorID and RegFile values that
            // the register must not take over, one Parts entry and a Gain value.
            string second = Path.Combine(new AppInfo().getMfdPath, "Second.mfd");
            File.WriteAllLines(second, new[]
            {
                "Windows Registry Editor Version 5.00", "",
                @"[HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\MultiFunctionDriver\Parameters\Device\Default]",
                "\"Port\"=\"COM9\"", "\"MonitorID\"=dword:00000007", "\"RegFile\"=\"Wrong.mfd\"",
                "\"Parts001\"=hex:00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,01", "\"Gain\"=dword:00000005",
            });
            // The finally removes the file even when an assertion fails, since the first test
            // expects the folder to list Touch.mfd alone.
            try
            {
                using (var m = new TestMachine())
                using (var d = new Dialogs(DialogResult.Yes))
                {
                    Install(d, Usb);
                    var form = Show();
                    var files = Get<ComboBox>(form, "ConfigComboBox");
                    var reg = new DriverRegAccessParts(Usb);
                    // Reads Gain from the same key as the driver entry, four bytes wide.
                    UnmanagedControler.REG_ACCESS gain = reg.RA;
                    gain.entry = "Gain";
                    gain.exByte = 4;

                    files.SelectedItem = "Second.mfd";
                    Click(form, "RegisterButton_Click");
                    // The import keeps the device's own entries: RegFile names the chosen file,
                    // MonitorID stays 1 and Port stays empty, while the template's parts replace
                    // type 4 and its Gain of 5 arrives.
                    Assert.Equal("Second.mfd", reg.RegFileEntry);
                    Assert.Equal(1, reg.MoniIDEntry);
                    Assert.Equal("", reg.PortEntry);
                    Assert.Equal(0, reg.FindPartsType(new[] { 4 }));
                    Assert.Equal(1, reg.FindPartsType(new[] { 1 }));
                    UnmanagedControler.exGetRegEntryVal(ref gain);
                    Assert.Equal(5, gain.value);
                    Assert.Equal("02FC010D0000", LastPacket(m));
                    Assert.Equal("Second.mfd", files.SelectedItem);

                    files.SelectedItem = "Touch.mfd";
                    Click(form, "RegisterButton_Click");
                    // Registering Touch.mfd removes what Second.mfd added: type 4 returns and
                    // reading Gain now fails, so an import replaces the old values rather than
                    // merging with them.
                    Assert.Equal("Touch.mfd", reg.RegFileEntry);
                    Assert.Equal(4, reg.FindPartsType(new[] { 4 }));
                    UnmanagedControler.exGetRegEntryVal(ref gain);
                    Assert.NotEqual(0, gain.result);
                    Assert.Equal(new[] { Resources.ChangeOfSettingWasSaved, Resources.ChangeOfSettingWasSaved }, d.Texts);

                    Unreachable(m);
                    int sent = m.Lines("packets.log").Length;
                    // With the panel unreachable no packet is logged, and the last message reports
                    // the failed save.
                    Click(form, "RegisterButton_Click");
                    Assert.Equal(sent, m.Lines("packets.log").Length);
                    Assert.Equal(Resources.SettingSaveFaild, d.Texts.Last());
                }
            }
            finally
            {
                File.Delete(second);
            }
        }

        [Fact]
        public void FileButtonShowsWhenOnAndOpensTheMfdFolder()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                // With the default setting the folder button is hidden.
                Assert.False(Get<Button>(Show(), "ExplorerBtn").Visible);
                // Settings.Default is shared by the whole test run, so the finally restores 1 for
                // the other tests.
                Settings.Default["BasicSettingFileOff"] = 0;
                try
                {
                    var form = Show();
                    Assert.True(Get<Button>(form, "ExplorerBtn").Visible);
                    Assert.Equal(new AppInfo().getMfdPath, Get<string>(form, "filePath"));
                    // Assert.All passes on an empty list, so the test accepts either no message or
                    // only the does-not-exist message.
                    Click(form, "ExplorerBtn_Click");
                    // Mono 6.8 starts no handler for a folder: the page then says it cannot open it.
                    Assert.All(d.Texts, t => Assert.Equal("[\"" + new AppInfo().getMfdPath + "\"] " + Resources.DoesNotExist, t));
                }
                finally
                {
                    Settings.Default["BasicSettingFileOff"] = 1;
                }
            }
        }
    }
}
