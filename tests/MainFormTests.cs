/*
 * Tests the main window and its PanelControler on the simulated machine. Open shows the window so
 * that its Load handler runs the start-up checks. Side buttons are pressed by calling the shared
 * Button_Click handler with the button as sender, and pages are reached by their index in the
 * controller. Device changes are fed to the controller's WndProc in the form Windows sends them,
 * so the refresh can be tested without hardware. Busy flags and Settings values are set back
 * before a test ends, because a busy page keeps the window from closing and Settings.Default is
 * shared by all tests.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using MultiMonitorControler.Panels;
using MultiMonitorControler.Properties;
using Xunit;
using static MultiMonitorControler.Tests.Pages;

namespace MultiMonitorControler.Tests
{
    /// <summary>
    /// The main window: start-up checks, page switching, closing, the device-change refresh and the
    /// tool information page.
    /// </summary>
    public class MainFormTests
    {
        private const string Touch = @"HID\VID_1234&PID_0001&MI_00&COL01\7&3C4D5E6F&0&0000";
        private const string Node = @"USB\VID_1234&PID_0001&MI_00\6&2B3C4D5E&0&0000";

        /// <summary>
        /// Opens the main window as the program does; its Load runs the start-up checks.
        /// </summary>
        private static MainForm Open()
        {
            var form = new MainForm();
            form.Show();
            return form;
        }

        private static void Click(MainForm form, string button)
        {
            // Every side button goes through the one Button_Click handler, which tells the buttons
            // apart by sender.
            Call(form, "Button_Click", Get<Button>(form, button), EventArgs.Empty);
        }

        private static BaseForm Page(MainForm form, int i)
        {
            // The tests below use index 0 as the Device addition page, 1 as Basic setting, 5 as
            // Device state and 6 as Tool information.
            return Get<PanelControler>(form, "pControler").panel(i);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void StartUpClearsTouchLinksToTwoMonitorsOnYes(bool duplicate)
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                if (duplicate)
                {
                    // Writes two lines that link the same touch device and node to monitors 0 and
                    // 1. This is the duplicate the start-up check looks for.
                    File.WriteAllText(Path.Combine(m.State, "digimon"), "0\t" + Touch + "\t" + Node + "\n1\t" + Touch + "\t" + Node + "\n");
                }
                MainForm form = Open();

                Assert.True(Page(form, 0).Visible);
                Assert.Equal(SystemColors.ActiveCaption, Get<Button>(form, "DeviceAdditionBtn").BackColor);
                if (duplicate)
                {
                    // With Yes answered, the duplicate warning is followed by a restart request
                    // and the link file is emptied. Without the duplicate, no box appears and the
                    // single seeded line stays.
                    Assert.Equal(2, d.Texts.Count);
                    Assert.StartsWith(Resources.RegistryOfTouchScreenIsDuplicated, d.Texts[0]);
                    Assert.StartsWith(Resources.PleaseRestartThePC, d.Texts[1]);
                    Assert.Empty(m.Lines("digimon"));
                }
                else
                {
                    Assert.Empty(d.Texts);
                    Assert.Single(m.Lines("digimon"));
                }
                form.Close();
            }
        }

        [Fact]
        public void SideButtonsSwitchPagesUnlessOneIsBusyAndHiddenOnesCloseUp()
        {
            // Saves the setting so the finally can put it back; Settings.Default is one static
            // object, so a change would leak into other tests.
            object monitorOff = Settings.Default["MainMonitorSettingOff"];
            Settings.Default["MainMonitorSettingOff"] = 1;
            try
            {
                using (var m = new TestMachine())
                using (var d = new Dialogs(DialogResult.Yes))
                {
                    MainForm form = Open();
                    Point monitorPlace = Get<Button>(form, "MonitorSettingBtn").Location;
                    // With the setting on, the Monitor setting button is hidden and the Device
                    // state button moves up into its place.
                    Click(form, "BasicSettingBtn");

                    Assert.False(Page(form, 0).Visible);
                    Assert.True(Page(form, 1).Visible);
                    Assert.Equal(SystemColors.ActiveCaption, Get<Button>(form, "BasicSettingBtn").BackColor);
                    Assert.Equal(SystemColors.Control, Get<Button>(form, "DeviceAdditionBtn").BackColor);
                    Assert.False(Get<Button>(form, "MonitorSettingBtn").Visible);
                    Assert.Equal(monitorPlace, Get<Button>(form, "DeviceStateBtn").Location);

                    // A busy page blocks switching: Basic setting stays shown and highlighted, and
                    // page 5 stays hidden.
                    Page(form, 1).setFormState = true;
                    Click(form, "DeviceStateBtn");
                    Assert.True(Page(form, 1).Visible);
                    Assert.False(Page(form, 5).Visible);
                    Assert.Equal(SystemColors.ActiveCaption, Get<Button>(form, "BasicSettingBtn").BackColor);

                    // Cleared before closing, because a busy page makes the window refuse to
                    // close, as the next test shows.
                    Page(form, 1).setFormState = false;
                    form.Close();
                }
            }
            finally
            {
                Settings.Default["MainMonitorSettingOff"] = monitorOff;
            }
        }

        [Fact]
        public void ClosingIsRefusedWhileBusyThenDeletesTheRegFiles()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                MainForm form = Open();
                string reg = Path.Combine(new AppInformation.AppInfo().getRegPath, "Main.reg");
                // A .reg file in the reg folder is deleted only when the window really closes.
                File.WriteAllText(reg, "Windows Registry Editor Version 5.00\n");

                Page(form, 0).setFormState = true;
                // The refused close leaves the window undisposed and the file in place.
                form.Close();
                Assert.False(form.IsDisposed);
                Assert.True(File.Exists(reg));

                Page(form, 0).setFormState = false;
                form.Close();
                Assert.True(form.IsDisposed);
                Assert.False(File.Exists(reg));
                // DevMgrInitState is not public, so it is read through reflection. After the close
                // it is false.
                Assert.False((bool)form.GetType().GetProperty("DevMgrInitState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
            }
        }

        /// <summary>
        /// Sends WM_DEVICECHANGE as Windows does: wParam the event, lParam a
        /// DEV_BROADCAST_DEVICEINTERFACE_W (size, type 5, reserved, class GUID, UTF-16 name).
        /// </summary>
        private static void DeviceChange(PanelControler pc, int ev, string name)
        {
            // The name is UTF-16 with its terminating zero. For example, a 100-character name
            // gives 202 bytes and a size field of 230.
            byte[] text = Encoding.Unicode.GetBytes(name + "\0");
            IntPtr p = Marshal.AllocHGlobal(1024);
            try
            {
                // Zeroing the buffer leaves the reserved field at offset 8 as 0. The structure
                // puts the size at 0, the type at 4, the class GUID at 12 and the name at 28, so
                // the size is 28 plus the name's bytes.
                Marshal.Copy(new byte[1024], 0, p, 1024);
                Marshal.WriteInt32(p, 0, 28 + text.Length);
                Marshal.WriteInt32(p, 4, 5);
                Marshal.Copy(new Guid("4d1e55b2-f16f-11cf-88cb-001111000030").ToByteArray(), 0, p + 12, 16);
                Marshal.Copy(text, 0, p + 28, text.Length);
                // 0x0219 is WM_DEVICECHANGE. The buffer is freed in the finally, so WndProc has to
                // be finished with it when Call returns.
                Call(pc, "WndProc", Message.Create(pc.Handle, 0x0219, (IntPtr)ev, p));
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        [Fact]
        public void Col01ArrivalOrRemovalAndDisplayChangeReshowTheCurrentPage()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                var pc = new PanelControler();
                var page = new DeviceAdditionForm(null);
                // A controller that holds only the Device addition page keeps the test to that
                // page's list. That list has two items from the seeded table.
                pc.add(page, "DeviceAdditionBtn", 1);
                pc.Change("DeviceAdditionBtn", false, false);
                ListBox list = Get<ListBox>(page, "DeviceListBox");
                Assert.Equal(2, list.Items.Count);

                string devices = Path.Combine(m.State, "devices"), seed = File.ReadAllText(devices);
                // Adds a second USB controller and its COL01 touch screen child to the table.
                string second =
                    "USB\\VID_1234&PID_0002\\5&3C4D5E6F&0&2\tUSB\\ROOT_HUB30\\4&2F1A3B4C&0&0\t0x0000000A\t0\t-\t-\tUSB touch controller 2\tUSB\\VID_1234&PID_0002\n" +
                    "HID\\VID_1234&PID_0002&COL01\\6&4D5E6F70&0&0000\tUSB\\VID_1234&PID_0002\\5&3C4D5E6F&0&2\t0x0000000A\t0\tinput.inf\t-\tHID-compliant touch screen\tHID_DEVICE_UP:000D_U:0004\n";
                // {0} is the collection number and {1} the instance's last digit. The doubled
                // braces keep the GUID's braces literal under string.Format.
                const string path = @"\\?\HID#VID_1234&PID_0002&Col0{0}#6&4d5e6f70&0&000{1}#{{4d1e55b2-f16f-11cf-88cb-001111000030}}";
                File.WriteAllText(devices, seed + second);
                // Neither an arrival of a COL02 interface nor a remove-pending (0x8003) of COL01
                // reloads the page, so the new controller is not yet listed.
                DeviceChange(pc, 0x8000, string.Format(path, 2, 1));
                DeviceChange(pc, 0x8003, string.Format(path, 1, 0));
                Assert.Equal(2, list.Items.Count);
                // The arrival (0x8000) of a COL01 interface reshows the page, which picks up the
                // third item.
                DeviceChange(pc, 0x8000, string.Format(path, 1, 0));
                Assert.Equal(3, list.Items.Count);

                File.WriteAllText(devices, seed);
                // After the table is restored, a remove-complete (0x8004) of COL01 takes the list
                // back to two items.
                DeviceChange(pc, 0x8004, string.Format(path, 1, 0));
                Assert.Equal(2, list.Items.Count);

                File.WriteAllText(devices, seed + second);
                // A display settings change also reshows the page.
                Call(pc, "SystemEvents_DisplaySettingChanged", null, EventArgs.Empty);
                Assert.Equal(3, list.Items.Count);
                pc.Dispose();
            }
        }

        [Fact]
        public void ToolInformationPageShowsTheVersionSettings()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.Yes))
            {
                MainForm form = Open();
                Click(form, "ToolInfomationBtn");

                // Page 6's label carries the four project settings checked below.
                string text = Get<Label>(Page(form, 6), "infoLabel").Text;
                Assert.True(Page(form, 6).Visible);
                Assert.Contains(Settings.Default.ProjectConfigVer, text);
                Assert.Contains(Settings.Default.ProjectDriverVer, text);
                Assert.Contains(Settings.Default.ProjectBuldID, text);
                Assert.Contains(Settings.Default.ProjectCopyright, text);
                form.Close();
            }
        }
    }
}
