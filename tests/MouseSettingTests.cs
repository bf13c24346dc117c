/*
 * Tests the Mouse setting page with the controller in mouse mode. PanelInput prepares the
 * controllers and supplies the panel's touches and keys as raw mouse input. Each PanelInput.User
 * is given one script per panel the page shows, and it records the panels and boxes that appear
 * while the page's action is clicked. Results are then read back from the registry through
 * DriverRegAccessParts and from the sent packets through m.Packets.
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
    /// The Mouse setting page: its device list, monitor mapping and calibration in mouse mode,
    /// with the panel's input delivered as raw mouse input.
    /// </summary>
    public class MouseSettingTests
    {
        private const string Usb = @"USB\VID_1234&PID_0001&MI_00\6&2B3C4D5E&0&0000";
        private const string Usb2 = @"USB\VID_1234&PID_0002&MI_00\6&4D5E6F70&0&0000";
        private const string Monitor1 = @"\\?\DISPLAY#MON0002#4&1A2B3C4D&0&UID1#{e6f07b5f-ee97-4a90-b076-33f57bf4eaa7}";

        [Fact]
        public void ShowListsTheMouseDeviceWithItsButtonsAsTheRegistrySays()
        {
            using (var m = new TestMachine())
            {
                PanelInput.Install();
                var page = Shown<MouseSettingForm>();
                ComboBox combo = Get<ComboBox>(page, "comboBox1");
                // The page offers the one mouse controller. Calibration is possible, while confirm
                // and reset wait for saved adjustment data.
                Assert.Equal(1, combo.Items.Count);
                Assert.Contains("[" + Usb + "]", (string)combo.Items[0]);
                Assert.True(Get<Button>(page, "button2").Enabled);
                Assert.False(Get<Button>(page, "button1").Enabled);
                Assert.False(Get<Button>(page, "button3").Enabled);

                var reg = new DriverRegAccessParts(Usb);
                // Writing an adjustment flag of 1 plus eight correction values and eight ideal
                // values makes the next FormShow enable confirm and reset.
                reg.AdjustmentEntry = 1;
                reg.CorrectionEntry = new ushort[] { 1, 2, 3, 4, 5, 6, 7, 8 };
                reg.IdealEntry = new ushort[] { 1, 2, 3, 4, 5, 6, 7, 8 };
                page.FormShow();
                Assert.True(Get<Button>(page, "button1").Enabled);
                Assert.True(Get<Button>(page, "button3").Enabled);

                // Without its mouse part the controller is not offered.
                reg.DeleteRegEntry("Parts002");
                page.FormShow();
                // The combo then holds only the no-driver text, and calibration is disabled.
                Assert.Equal(Properties.Resources.ThereIsNoAppropriateDriver, (string)combo.Items[0]);
                Assert.False(Get<Button>(page, "button2").Enabled);
            }
        }

        [Fact]
        public void MappingRecordsTheMonitorEachPanelTouchedTwiceAndEscCancels()
        {
            using (var m = new TestMachine())
            {
                // A second controller, on the second monitor.
                m.AddSecondController();
                // Links the second controller's touch device to monitor 1 in the link file, next
                // to the seeded line.
                File.AppendAllText(Path.Combine(m.State, "digimon"), "1\t" + @"HID\VID_1234&PID_0002&MI_00&COL01\7&3C4D5E6F&0&0000" + "\t" + Usb2 + "\n");
                PanelInput.Install(Usb, Usb2);
                var page = Shown<MouseSettingForm>();
                // The second controller's mouse device name differs from the first only in its
                // product ID.
                string mouse2 = PanelInput.MouseName.Replace("PID_0001", "PID_0002");
                // Each screen is touched twice by the panel put on the other.
                using (var user = new PanelInput.User(
                    p => { PanelInput.Mouse(p, 1, 600, 500, mouse2); PanelInput.Mouse(p, 1, 600, 500, mouse2); PanelInput.Key(p, 13); },
                    p => { PanelInput.Mouse(p, 1, 600, 500); PanelInput.Mouse(p, 1, 600, 500); PanelInput.Key(p, 13); }))
                {
                    Click(page, "MappingButton_Click");
                    // Two panels were shown, one per screen, and no message box appeared.
                    Assert.Equal(2, user.Panels.Count);
                    Assert.Empty(user.Boxes.Texts);
                }
                var reg = new DriverRegAccessParts(Usb);
                var reg2 = new DriverRegAccessParts(Usb2);
                // So the first controller is mapped to MON0002, UID1, and the second to MON0001,
                // UID0.
                Assert.Equal(Monitor1, reg.MonitorSymbolEntry);
                Assert.Equal(Monitor1.Replace("MON0002", "MON0001").Replace("UID1", "UID0"), reg2.MonitorSymbolEntry);
                // Both screens of the test display span the desktop, at 0,0.
                Assert.Equal(new ushort[] { 0, 0, 65535, 65535 }, reg.MonitorMappingEntry);
                Assert.Equal(new ushort[] { 0, 0, 65535, 65535 }, reg2.MonitorMappingEntry);
                // One packet is sent per controller, and the second goes to the second
                // controller's COL02 node.
                Assert.Equal(new[] { "02FC010B00", "02FC010B00" }, m.Packets());
                Assert.Contains("PID_0002&MI_00&COL02", m.Lines("packets.log")[1]);

                // Esc (key 27), unlike Enter (13), ends the mapping without saving, so the symbol
                // and the packet count stay unchanged.
                using (new PanelInput.User(p => { PanelInput.Mouse(p, 1, 600, 500); PanelInput.Mouse(p, 1, 600, 500); PanelInput.Key(p, 27); }))
                {
                    Click(page, "MappingButton_Click");
                }
                Assert.Equal(Monitor1, reg.MonitorSymbolEntry);
                Assert.Equal(2, m.Packets().Length);

                // Saving the mapping says whether every driver took it.
                var tps = new TPSettingData();
                tps.UPDATE();
                // UPDATE refreshes the settings data before its count and lists are passed in.
                // Entry comes before Update, and Close ends the step.
                var mapping = new Calibration.MonitorMappingMain(1, new[] { Usb }, tps.Count, tps.MakeDisplayList(), tps.MakeMonitorList());
                mapping.Entry();
                Assert.True(mapping.Update());
                mapping.Close();
            }
        }

        [Fact]
        public void CalibrateConfirmAndResetWorkInMouseMode()
        {
            using (var m = new TestMachine())
            {
                PanelInput.Install();
                var page = Shown<MouseSettingForm>();
                // Offsets for the calibration marks, passed with true to Marks. Enter then accepts
                // the calibration.
                int[] offsets = { 18, 0, 18, 0, 5, 0, -4, -4 };
                using (new PanelInput.User(p => PanelInput.Marks(p, offsets, true), p => PanelInput.Key(p, 13)))
                {
                    Click(page, "button2_Click");
                }
                var reg = new DriverRegAccessParts(Usb);
                Assert.Equal(1, reg.AdjustmentEntry);
                // The correction differs from the ideal only in its first and third values: 2047
                // against 1587 and 31640 against 31179, which are 460 and 461 higher.
                Assert.Equal(new ushort[] { 1587, 1983, 31179, 1983, 1587, 30783, 31179, 30783 }, reg.IdealEntry);
                Assert.Equal(new ushort[] { 2047, 1983, 31640, 1983, 1587, 30783, 31179, 30783 }, reg.CorrectionEntry);

                using (var user = new PanelInput.User(p => PanelInput.Key(p, 13)))
                {
                    Click(page, "button1_Click");
                    // Confirm shows a single panel, which Enter closes.
                    Assert.Single(user.Panels);
                }
                using (new Dialogs(DialogResult.Yes))
                {
                    // Reset asks first. With Yes, it sets the adjustment flag to 0 and removes the
                    // correction values.
                    Click(page, "button3_Click");
                }
                Assert.Equal(0, reg.AdjustmentEntry);
                Assert.Null(reg.CorrectionEntry);
                // Across calibrate, confirm and reset, four packets are sent, ending in 00, 04, 04
                // and then 00.
                Assert.Equal(new[] { "02FC020800", "02FC020804", "02FC020804", "02FC020800" }, m.Packets());
            }
        }
    }
}
