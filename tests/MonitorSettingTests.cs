/*
 * Tests the Monitor setting page. The page draws the desktop's monitors and lets a monitor's touch
 * ID be set through a dialog. It saves that ID to the driver registry and sends it to each
 * controller on the monitor. Register drives the dialog from a timer, because clicking a monitor
 * does not return until the dialog closes. Packet builds the line the packet log is expected to
 * hold. The last test joins a second controller to the first one's monitor by importing registry
 * values, then checks the main window's warning before and after the ID is set.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MultiMonitorControler.Control;
using MultiMonitorControler.Forms;
using MultiMonitorControler.RegstryAccess;
using Xunit;
using static MultiMonitorControler.Tests.Pages;

namespace MultiMonitorControler.Tests
{
    /// <summary>
    /// The Monitor setting page: the monitor layout, setting a monitor's ID, and the warning when
    /// the touch panels of one monitor carry different IDs.
    /// </summary>
    public class MonitorSettingTests
    {
        private const string Usb1 = @"USB\VID_1234&PID_0001&MI_00\6&2B3C4D5E&0&0000";
        private const string Usb2 = @"USB\VID_1234&PID_0002&MI_00\6&4D5E6F70&0&0000";
        private const string Comm1 = @"\\?\HID#VID_1234&PID_0001&MI_00&COL02#7&3C4D5E6F&0&0001#{4d1e55b2-f16f-11cf-88cb-001111000030}";
        private const string Comm2 = @"\\?\HID#VID_1234&PID_0002&MI_00&COL02#7&3C4D5E6F&0&0001#{4d1e55b2-f16f-11cf-88cb-001111000030}";

        /// <summary>
        /// Clicks a monitor of the page and registers the ID in the dialog that opens.
        /// </summary>
        private static void Register(MonitorSettingForm page, int monitor, string id)
        {
            // The timer ticks on the message loop that runs while the dialog is open. Every 50 ms
            // it looks for a visible DisplaySettingForm.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    DisplaySettingForm form = Application.OpenForms.OfType<DisplaySettingForm>().FirstOrDefault(f => f.Visible);
                    if (form != null)
                    {
                        // Stopped first, so that a later tick cannot act on the dialog again while
                        // it closes.
                        timer.Stop();
                        Get<ComboBox>(form, "cbTpID").SelectedItem = id;
                        Click(form, "btnReg_Click", null);
                    }
                };
                timer.Start();
                // The click blocks until the registering tick closes the dialog. The timer is
                // disposed once the click returns.
                Click(page, "onDisplayClick", Get<DisplayObject[]>(page, "displays")[monitor]);
            }
        }

        private static string Packet(string path, int id)
        {
            // The ID as two hex digits, then 118 zeros, gives 128 hex digits after the tab. For
            // example, ID 2 gives "02FC020C02" followed by the zeros.
            return path + "\t02FC020C" + id.ToString("X2") + new string('0', 118);
        }

        [Fact]
        public void ShowDrawsEachMonitorScaledToTheDesktopAndMarksTheInstalledOne()
        {
            using (var m = new TestMachine())
            using (new Dialogs(DialogResult.Yes))
            {
                Install(Usb1);
                var page = new MonitorSettingForm();
                page.FormShow();
                var panel = Get<PanelDisplay>(page, "pnlMain");
                // In front of the panel that marks its place.
                Assert.True(page.Controls.GetChildIndex(panel) < page.Controls.GetChildIndex(Get<Panel>(page, "monitorPanel")));
                // The panel's bounds are the desktop's: 0 to 1280 across and 0 to 1024 down.
                Assert.Equal(new[] { 0, 1280, 0, 1024 }, new[] { panel.MinX, panel.MaxX, panel.MinY, panel.MaxY });
                DisplayObject[] shown = Get<DisplayObject[]>(page, "displays");
                Assert.Equal(2, shown.Length);
                foreach (DisplayObject d in shown)
                {
                    // X puts both screens at 0,0: each fills the panel's height, centred.
                    Assert.Same(panel, d.Parent);
                    // The width is the 1280-pixel screen divided by the panel's Rate. The left
                    // edge leaves equal margins, allowing 2 pixels for rounding.
                    Assert.Equal((int)(1280 / panel.Rate), d.Width);
                    Assert.InRange(d.Height, panel.Height - 1, panel.Height);
                    Assert.InRange(2 * d.Left + d.Width, panel.Width - 2, panel.Width + 2);
                }
                // Only the first monitor has an installed controller. It shows ID 1, while the
                // other shows the unconfigured text.
                Assert.True(shown[0].DevInfoHit);
                Assert.Equal("1", shown[0].strTpID);
                Assert.False(shown[1].DevInfoHit);
                Assert.Equal(Properties.Resources.PICT_TouchUnconfigured, shown[1].strTpID);
            }
        }

        [Fact]
        public void RegisterWritesTheIdAndSendsItOrSaysItFailed()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            using (var host = new Form())
            {
                Install(Usb1);
                var page = new MonitorSettingForm();
                ShowIn(host, page);
                // Cleared so that only the boxes raised by registering are counted.
                d.Texts.Clear();

                Register(page, 0, "2");
                // The ID reaches the registry, the controller's COL02 communication node and the
                // drawn monitor, with no box shown.
                Assert.Equal(2, new DriverRegAccess(Usb1).MoniIDEntry);
                Assert.Equal(Packet(Comm1, 2), m.Lines("packets.log").Last());
                Assert.Equal("2", Get<DisplayObject[]>(page, "displays")[0].strTpID);
                Assert.Empty(d.Texts);
                // The closed dialog gives the window back.
                Assert.True(host.Enabled);

                // Without its communication collection the controller cannot be told.
                string devices = Path.Combine(m.State, "devices");
                // Drops every table line of the first controller's COL02 collection, which is its
                // communication node.
                File.WriteAllLines(devices, File.ReadAllLines(devices).Where(l => !l.StartsWith(@"HID\VID_1234&PID_0001&MI_00&COL02")));
                Register(page, 0, "1");
                // The registry still takes the new ID even though nothing is sent. The log keeps
                // its one packet, and one failure box is shown.
                Assert.Equal(1, new DriverRegAccess(Usb1).MoniIDEntry);
                Assert.Single(m.Lines("packets.log"));
                Assert.StartsWith(Properties.Resources.FailedToSaveTheChangeOfMonitorID, d.Texts.Single());
            }
        }

        [Fact]
        public void DifferentIdsOnOneMonitorAreWarnedUntilItsIdIsSetAgain()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                // A second controller, working as a mouse mapped to the first controller's monitor.
                m.AddSecondController();
                Install(Usb1);
                Install(Usb2);
                string reg = Path.Combine(m.State, "mouse.reg");
                // The imported key gives the second controller a Parts001 value and a
                // MonitorSymbol pointing to the first controller's monitor, MON0001.
                File.WriteAllLines(reg, new[] {
                    "Windows Registry Editor Version 5.00",
                    @"[HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\MultiFunctionDriver\Parameters\Device\USB#VID_1234&PID_0002&MI_00#6&4D5E6F70&0&0000]",
                    "\"Parts001\"=hex:00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,00,04",
                    @"""MonitorSymbol""=""\\\\?\\DISPLAY#MON0001#4&1A2B3C4D&0&UID0#{e6f07b5f-ee97-4a90-b076-33f57bf4eaa7}""" });
                // reg import runs as a separate process, and waiting for it makes sure the values
                // are written before the IDs are compared.
                Process.Start(new ProcessStartInfo("reg", "import " + reg) { UseShellExecute = false }).WaitForExit();
                Assert.NotEqual(new DriverRegAccess(Usb1).MoniIDEntry, new DriverRegAccess(Usb2).MoniIDEntry);

                using (var main = new MainForm())
                {
                    main.Show();
                    d.Texts.Clear();
                    Click(main, "Button_Click", Get<Button>(main, "MonitorSettingBtn"));
                    // Opening the page while the two controllers carry different IDs shows exactly
                    // one warning.
                    Assert.StartsWith(Properties.Resources.TheDuplicatedTouchScreenHasDifferentMonitorIDs, d.Texts.Single());

                    // The monitor's ID goes to both of its controllers.
                    var page = Get<Panel>(main, "panel1").Controls.OfType<MonitorSettingForm>().Single();
                    Register(page, 0, "1");
                    Assert.Equal(1, new DriverRegAccess(Usb2).MoniIDEntry);
                    // The lines are sorted before comparing, so the order in which the two
                    // controllers are told does not matter.
                    Assert.Equal(new[] { Packet(Comm1, 1), Packet(Comm2, 1) }, m.Lines("packets.log").OrderBy(l => l));
                    d.Texts.Clear();
                    // Leaving the page and coming back raises no warning once both IDs agree.
                    Click(main, "Button_Click", Get<Button>(main, "DeviceAdditionBtn"));
                    Click(main, "Button_Click", Get<Button>(main, "MonitorSettingBtn"));
                    Assert.Empty(d.Texts);
                }
            }
        }
    }
}
