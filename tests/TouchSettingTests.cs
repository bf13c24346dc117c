/*
 * Drives the Touch setting page and the calibration code, each test on a fresh TestMachine. The
 * driver goes onto the seed controller through the Device addition page, and page handlers run by
 * reflection. Results are read back from the driver's registry entries through
 * DriverRegAccessParts, from packets.log and from button states. A PanelInput.User is created
 * before each click that opens calibration screens, so its 50 ms timer is already running when a
 * screen waits for input; each tick runs the next queued step on the active CalibrationPanelForm.
 * Steps send the screen WM_INPUT messages whose RAWINPUT blocks are built in unmanaged memory and
 * handed to Mono's internal XplatUI.SendMessage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Calibration.CabInfo.Panel;
using MultiMonitorControler.RegstryAccess;
using Xunit;
using static MultiMonitorControler.Tests.Pages;

namespace MultiMonitorControler.Tests
{
    /// <summary>
    /// The Touch setting page: its device list, the Tablet PC buttons, and calibration, its
    /// confirmation and reset with touches delivered as HID raw input.
    /// </summary>
    public class TouchSettingTests
    {
        /// <summary>
        /// Instance id of the seed's USB touch controller, the same one PanelInput.Install uses by
        /// default; it opens the registry entries and is matched in brackets in the page's list.
        /// </summary>
        private const string Usb = @"USB\VID_1234&PID_0001&MI_00\6&2B3C4D5E&0&0000";

        /// <summary>
        /// FormShow reads the registry each time it runs, so the test writes entries and calls it
        /// again. Reset turns on once an adjustment and a correction are stored, while Confirm
        /// stays off until the ideal set is written too.
        /// </summary>
        [Fact]
        public void ShowListsTheMonitorDeviceWithItsButtonsAsTheRegistrySays()
        {
            using (var m = new TestMachine())
            {
                // Installs the driver on the seed controller first, answering Yes to each question
                // the Device addition page asks.
                PanelInput.Install();
                var page = Shown<TouchSettingForm>();
                // comboBox1 is the device list here; exactly one row is expected, naming the
                // controller in brackets.
                ComboBox combo = Get<ComboBox>(page, "comboBox1");
                Assert.Equal(1, combo.Items.Count);
                Assert.Contains("[" + Usb + "]", (string)combo.Items[0]);
                Assert.True(Get<Button>(page, "CalibrationExecuteBtn").Enabled);
                // With nothing stored yet, only Execute is available.
                Assert.False(Get<Button>(page, "CalibrationResetBtn").Enabled);
                Assert.False(Get<Button>(page, "CalibrationConfirmBtn").Enabled);

                var reg = new DriverRegAccessParts(Usb);
                reg.AdjustmentEntry = 1;
                reg.CorrectionEntry = new ushort[] { 1, 2, 3, 4, 5, 6, 7, 8 };
                page.FormShow();
                Assert.True(Get<Button>(page, "CalibrationResetBtn").Enabled);
                Assert.False(Get<Button>(page, "CalibrationConfirmBtn").Enabled);
                reg.IdealEntry = new ushort[] { 1, 2, 3, 4, 5, 6, 7, 8 };
                page.FormShow();
                Assert.True(Get<Button>(page, "CalibrationConfirmBtn").Enabled);

                // Without its monitor the controller is not offered.
                File.WriteAllText(Path.Combine(m.State, "digimon"), "");
                // The list keeps a single row, now the ThereIsNoAppropriateDriver text, and
                // Execute turns off.
                page.FormShow();
                Assert.Equal(Properties.Resources.ThereIsNoAppropriateDriver, (string)combo.Items[0]);
                Assert.False(Get<Button>(page, "CalibrationExecuteBtn").Enabled);
            }
        }

        [Fact]
        public void TabletPcButtonsStartTheControlPanelOrSayItDoesNotExist()
        {
            using (var m = new TestMachine())
            using (var d = new Dialogs(DialogResult.OK))
            {
                var page = Shown<TouchSettingForm>();
                Click(page, "TabbletPCBtn_Click");
                Click(page, "PenAndTouchBtn_Click");
                // Waits by polling tabletpc.log every 50 ms, at most 100 times (5 s), until both
                // launches have written a line.
                for (int i = 0; (i < 100) && (m.Lines("tabletpc.log").Length < 2); i++)
                {
                    System.Threading.Thread.Sleep(50);
                }
                // The lines are sorted so the assertion does not depend on which launch writes
                // first.
                Assert.Equal(new[] { Properties.Resources.OPEN_TabletPCSetttings, Properties.Resources.OPEN_PenAndTouch }, m.Lines("tabletpc.log").OrderBy(l => l));
                // Neither launch may raise a message box.
                Assert.Empty(d.Texts);

                string path = Environment.GetEnvironmentVariable("PATH");
                // Narrowing PATH makes the launch fail so the page reports DoesNotExist; the
                // finally restores PATH even if the click throws, so later tests are unaffected.
                Environment.SetEnvironmentVariable("PATH", "/usr/bin:/bin");
                try
                {
                    Click(page, "TabbletPCBtn_Click");
                }
                finally
                {
                    Environment.SetEnvironmentVariable("PATH", path);
                }
                // The text names the target in brackets, followed by DoesNotExist; Dialogs
                // answered it with OK.
                Assert.Equal("[" + Properties.Resources.OPEN_TabletPCSetttings + "] " + Properties.Resources.DoesNotExist, d.Texts.Single());
            }
        }

        [Fact]
        public void CalibrateStoresTheTouchedPointsAndTurnsAdjustmentOn()
        {
            using (var m = new TestMachine())
            {
                PanelInput.Install();
                var page = Shown<TouchSettingForm>();
                // Touches 18 and 15 px off are kept, 5 px and 4,4 px off are taken as the marks.
                int[] offsets = { 18, 0, 0, -15, 5, 0, -4, -4 };
                // Steps: touch the four marks, then press Enter (13) on the confirm screen. Panels
                // ends with two entries, one per screen, the first sized to the primary screen.
                using (var user = new PanelInput.User(p => PanelInput.Marks(p, offsets, false), p => PanelInput.Key(p, 13)))
                {
                    Click(page, "CalibrationExecuteBtn_Click");
                    Assert.Equal(2, user.Panels.Count);
                    Assert.Equal(Screen.AllScreens[0].Bounds.Size, user.Panels[0].ClientSize);
                    Assert.Empty(user.Boxes.Texts);
                }
                var reg = new DriverRegAccessParts(Usb);
                Assert.Equal(1, reg.AdjustmentEntry);
                // On a 1280 by 1024 panel, a mark centre 62 px in scales to 62*32767/1280 = 1587
                // and 62*32767/1024 = 1983, the ideal values.
                Assert.Equal(new ushort[] { 1587, 1983, 31179, 1983, 1587, 30783, 31179, 30783 }, reg.IdealEntry);
                // The first mark's x of 80 px gives 80*32767/1280 = 2047, and the second mark's y
                // of 47 px gives 47*32767/1024 = 1503; the other six values equal the ideal ones.
                Assert.Equal(new ushort[] { 2047, 1983, 31179, 1503, 1587, 30783, 31179, 30783 }, reg.CorrectionEntry);
                // Packets keeps the first five bytes of each packet. In every test here, the last
                // packet ends in 04 when AdjustmentEntry ends at 1 and in 00 when it ends at 0.
                Assert.Equal(new[] { "02FC020800", "02FC020804" }, m.Packets());
                Assert.True(Get<Button>(page, "CalibrationConfirmBtn").Enabled);
            }
        }

        [Fact]
        public void RetryCalibratesAgainAndCancelRestoresTheRegistry()
        {
            using (var m = new TestMachine())
            {
                PanelInput.Install();
                var page = Shown<TouchSettingForm>();
                var reg = new DriverRegAccessParts(Usb);
                // Space (32) on the confirm screen starts the marks again, so only the second run
                // is stored. Its last mark is 20 px low, at 982 px, which gives 982*32767/1024 =
                // 31423 in place of 30783; the first run's 20 px shift leaves no trace.
                int[] first = { 20, 0, 0, 0, 0, 0, 0, 0 }, second = { 0, 0, 0, 0, 0, 0, 0, 20 };
                using (new PanelInput.User(p => PanelInput.Marks(p, first, false), p => PanelInput.Key(p, 32), p => PanelInput.Marks(p, second, false), p => PanelInput.Key(p, 13)))
                {
                    Click(page, "CalibrationExecuteBtn_Click");
                }
                ushort[] stored = reg.CorrectionEntry;
                Assert.Equal(new ushort[] { 1587, 1983, 31179, 1983, 1587, 30783, 31179, 31423 }, stored);

                // Esc on the confirm screen, or while touching the marks, puts everything back.
                File.Delete(Path.Combine(m.State, "packets.log"));
                // packets.log was deleted just above, so Packets lists only these two cancelled
                // runs. The first run presses the marks and then Esc; the second presses Esc at
                // once.
                using (new PanelInput.User(p => PanelInput.Marks(p, first, false), p => PanelInput.Key(p, 27)))
                {
                    Click(page, "CalibrationExecuteBtn_Click");
                }
                using (new PanelInput.User(p => PanelInput.Key(p, 27)))
                {
                    Click(page, "CalibrationExecuteBtn_Click");
                }
                Assert.Equal(stored, reg.CorrectionEntry);
                Assert.Equal(1, reg.AdjustmentEntry);
                Assert.Equal(new[] { "02FC020800", "02FC020804", "02FC020804", "02FC020800", "02FC020804" }, m.Packets());
            }
        }

        [Fact]
        public void ConfirmShowsTheStoredCalibrationAndResetClearsIt()
        {
            using (var m = new TestMachine())
            {
                PanelInput.Install();
                var reg = new DriverRegAccessParts(Usb);
                ushort[] correction = { 2047, 1983, 31179, 1503, 1587, 30783, 31179, 30783 };
                reg.CorrectionEntry = correction;
                reg.IdealEntry = new ushort[] { 1587, 1983, 31179, 1983, 1587, 30783, 31179, 30783 };
                reg.AdjustmentEntry = 0;
                var page = Shown<TouchSettingForm>();
                // Only the confirm screen is shown, and Enter closes it. The registry stays as it
                // was, AdjustmentEntry 0 included.
                using (var user = new PanelInput.User(p => PanelInput.Key(p, 13)))
                {
                    Click(page, "CalibrationConfirmBtn_Click");
                    Assert.Single(user.Panels);
                }
                Assert.Equal(0, reg.AdjustmentEntry);
                Assert.Equal(correction, reg.CorrectionEntry);
                Assert.Equal(new[] { "02FC020804", "02FC020800" }, m.Packets());

                reg.AdjustmentEntry = 1;
                // FormShow re-reads the registry so that the buttons match the new AdjustmentEntry
                // before Reset is clicked.
                page.FormShow();
                // Answering No to CalibrationResetQuery must leave the correction in place.
                // Answering Yes below clears all three entries and turns both buttons off.
                using (var d = new Dialogs(DialogResult.No))
                {
                    Click(page, "CalibrationResetBtn_Click");
                    Assert.Equal(Properties.Resources.CalibrationResetQuery, d.Texts.Single());
                }
                Assert.Equal(correction, reg.CorrectionEntry);
                using (new Dialogs(DialogResult.Yes))
                {
                    Click(page, "CalibrationResetBtn_Click");
                }
                Assert.Equal(0, reg.AdjustmentEntry);
                Assert.Null(reg.CorrectionEntry);
                Assert.Null(reg.IdealEntry);
                Assert.Equal("02FC020800", m.Packets().Last());
                Assert.False(Get<Button>(page, "CalibrationResetBtn").Enabled);
                Assert.False(Get<Button>(page, "CalibrationConfirmBtn").Enabled);
            }
        }

        [Fact]
        public void AMonitorWithNoPanelSelectsNoneEvenAfterAnEarlierPanel()
        {
            using (new TestMachine())
            {
                // CalibrationControl is used without the page. PanelNo is set to 0 before each
                // call, as if an earlier monitor had a panel. For DISPLAY9, CabStart returns false
                // without showing a screen, so the queued Esc never runs, and CabConfirmEntry
                // stores nothing for panel 0.
                var control = new Calibration.Control.CalibrationControl();
                try
                {
                    control.PanelNo = 0;
                    using (var user = new PanelInput.User(p => PanelInput.Key(p, 27)))
                    {
                        Assert.False(control.CabStart(@"\\.\DISPLAY9", Usb, PanelInput.TouchName));
                        Assert.Empty(user.Panels);
                    }
                    control.PanelNo = 0;
                    control.CabConfirmEntry(@"\\.\DISPLAY9", Usb, PanelInput.TouchName);
                    Assert.Equal(0, control.GetSaveCnt(0));
                }
                finally
                {
                    // Close runs even when an assertion fails, so the control does not outlive the
                    // test.
                    control.Close();
                }
            }
        }

        [Fact]
        public void MarksKeepTheirCentresWithAnOffsetAndTheSameCornerKeepsItsAxes()
        {
            // A four-mark layout on a 1280 by 1024 form. centres calls MarkRecEntry each time, so
            // a changed MarkOffset is taken into account.
            var mark = new Calibration.CabInfo.Mark.CalibrationTouchMark(4) { FormW = 1280, FormH = 1024, MarkMode = false };
            Func<List<System.Drawing.PointF>> centres = () =>
            {
                mark.MarkRecEntry();
                return Enumerable.Range(0, 4).Select(i => mark.GetMarkRec(i)).Select(r => new System.Drawing.PointF(r.X + r.Width / 2, r.Y + r.Height / 2)).ToList();
            };
            var unshifted = centres();
            // An offset of 10 may resize the rectangles but must leave every centre where it was.
            mark.MarkOffset = 10;
            Assert.Equal(unshifted, centres());

            var ideal = new System.Drawing.PointF(1587, 1983);
            // Corner 0 has the ideal point (1587, 1983) and a touched point 10 and 30 units away.
            // Rotating that same corner's ideal point must give back the touched one.
            var rotation = new Calibration.CabInfo.PointRotation(0, ideal, new System.Drawing.PointF(1597, 2013), new System.Drawing.SizeF(1280, 1024));
            Assert.Equal(new System.Drawing.PointF(1597, 2013), rotation.Rotation(0, ideal));
        }
    }

    /// <summary>
    /// Installs the seed controller through the Device addition page and plays the user's part on
    /// the calibration screens, delivering raw input as WM_INPUT messages as Windows would.
    /// </summary>
    static class PanelInput
    {
        /// <summary>
        /// The device path that touch reports carry as their source, also passed to CabStart.
        /// MouseName differs in its collection and instance parts and is the source of mouse
        /// reports.
        /// </summary>
        public const string TouchName = @"\\?\HID#VID_1234&PID_0001&MI_00&COL01#7&3C4D5E6F&0&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}";
        public const string MouseName = @"\\?\HID#VID_1234&PID_0001&MI_00&COL03#7&3C4D5E6F&0&0002#{378de44c-56ef-11d1-bc8c-00a0c91405dd}";

        private static readonly Type Xplat = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
        /// <summary>
        /// Picks the four-parameter overload whose first parameter is a window handle and whose
        /// second is an enum message id.
        /// </summary>
        private static readonly MethodInfo SendMessage = Xplat.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .First(mi => mi.Name == "SendMessage" && mi.GetParameters().Length == 4 && mi.GetParameters()[0].ParameterType == typeof(IntPtr) && mi.GetParameters()[1].ParameterType.IsEnum);

        /// <summary>
        /// Installs the driver on the seed's USB controller (or the given ones) as a user does on
        /// the Device addition page.
        /// </summary>
        public static void Install(params string[] controllers)
        {
            // Answers Yes to each installation question, and stops answering when the install is
            // done.
            using (new Dialogs(DialogResult.Yes))
            {
                Pages.Install((0 < controllers.Length) ? controllers : new[] { @"USB\VID_1234&PID_0001&MI_00\6&2B3C4D5E&0&0000" });
            }
        }

        /// <summary>
        /// Sends one WM_INPUT to the panel: a RAWINPUT of the given type from the named device, its
        /// data written by fill.
        /// </summary>
        private static void Input(Form panel, int type, string device, Action<IntPtr> fill)
        {
            // 128 bytes hold the 24-byte header and every payload written here. AllocHGlobal does
            // not zero memory, so the block is cleared before any field is set.
            IntPtr raw = Marshal.AllocHGlobal(128);
            IntPtr name = device == null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(device);
            try
            {
                Marshal.Copy(new byte[128], 0, raw, 128);
                // Offsets follow the 64-bit RAWINPUT layout: dwType at 0 (0 mouse, 1 keyboard, 2
                // HID), hDevice at 8, and the payload from 24.
                Marshal.WriteInt32(raw, 0, type);
                // The hDevice slot carries a pointer to the device name as an ANSI string, or zero
                // for the keyboard.
                Marshal.WriteIntPtr(raw, 8, name);
                fill(raw + 24);
                // 0xFF is WM_INPUT; wParam is zero and lParam holds the block's address.
                SendMessage.Invoke(null, new object[] { panel.Handle, Enum.ToObject(SendMessage.GetParameters()[1].ParameterType, 0xFF), IntPtr.Zero, raw });
            }
            finally
            {
                // FreeHGlobal does nothing on IntPtr.Zero, so the keyboard case needs no check.
                Marshal.FreeHGlobal(name);
                Marshal.FreeHGlobal(raw);
            }
        }

        /// <summary>
        /// A key press (make) of the virtual key from the keyboard.
        /// </summary>
        public static void Key(Form panel, int vkey)
        {
            // VKey sits at offset 6 of RAWKEYBOARD, after MakeCode, Flags and Reserved; Flags
            // stays 0, which means a key press. The tests use 13 for Enter, 27 for Esc and 32 for
            // Space.
            Input(panel, 1, null, d => Marshal.WriteInt16(d, 6, (short)vkey));
        }

        /// <summary>
        /// One touch report of the seed's touch screen: status 1 while touching, 0 on release.
        /// </summary>
        public static void Touch(Form panel, int status, int x, int y)
        {
            // RAWHID payload: dwSizeHid 7, dwCount 1, then one 7-byte report of a first byte 1,
            // the status, a zero, and x and y as little-endian 16-bit values.
            Input(panel, 2, TouchName, d =>
            {
                Marshal.WriteInt32(d, 0, 7);
                Marshal.WriteInt32(d, 4, 1);
                Marshal.Copy(new byte[] { 1, (byte)status, 0, (byte)x, (byte)(x >> 8), (byte)y, (byte)(y >> 8) }, 0, d + 8, 7);
            });
        }

        /// <summary>
        /// A finger held on the pixel for ten reports, then lifted.
        /// </summary>
        public static void Press(Form panel, int px, int py)
        {
            // Pixels scale to 0..32767 across the client area; for example, 80 px on a 1280 px
            // wide panel gives 2047.
            int x = (int)(px * 32767.0 / panel.ClientSize.Width), y = (int)(py * 32767.0 / panel.ClientSize.Height);
            for (int i = 0; i < 10; i++)
            {
                Touch(panel, 1, x, y);
            }
            Touch(panel, 0, x, y);
        }

        /// <summary>
        /// One absolute move of the seed's touch panel (or the named one) working as a mouse, with
        /// the button flags (1 left down, 2 left up), at a pixel of the desktop.
        /// </summary>
        public static void Mouse(Form panel, int buttons, int px, int py, string device = MouseName)
        {
            System.Drawing.Rectangle desktop = SystemInformation.VirtualScreen;
            // RAWMOUSE payload: usFlags 1 (absolute move) at 0, usButtonFlags at 4, lLastX at 12
            // and lLastY at 16. The pixel is scaled to 0..65535 across the virtual screen,
            // measured from the screen's top-left corner.
            Input(panel, 0, device, d =>
            {
                Marshal.WriteInt16(d, 0, 1);
                Marshal.WriteInt16(d, 4, (short)buttons);
                Marshal.WriteInt32(d, 12, (int)((px - desktop.X) * 65535.0 / desktop.Width));
                Marshal.WriteInt32(d, 16, (int)((py - desktop.Y) * 65535.0 / desktop.Height));
            });
        }

        /// <summary>
        /// The panel pressed at a pixel as a mouse: button down, ten moves, button up.
        /// </summary>
        public static void MousePress(Form panel, int px, int py)
        {
            // The moves carry no button flags, so only the first and last reports change the
            // button state.
            Mouse(panel, 1, px, py);
            for (int i = 0; i < 10; i++)
            {
                Mouse(panel, 0, px, py);
            }
            Mouse(panel, 2, px, py);
        }

        /// <summary>
        /// Presses the four marks (centres 62 px in from the corners) in order, each moved by the
        /// pixel offsets dx, dy taken in pairs, by touch or as a mouse.
        /// </summary>
        public static void Marks(Form panel, int[] offsets, bool mouse)
        {
            int w = panel.ClientSize.Width, h = panel.ClientSize.Height;
            // Centres run top-left, top-right, bottom-left, bottom-right, and offsets must hold
            // eight values, one dx, dy pair per mark.
            int[] centres = { 62, 62, w - 62, 62, 62, h - 62, w - 62, h - 62 };
            for (int i = 0; i < 8; i += 2)
            {
                int x = centres[i] + offsets[i], y = centres[i + 1] + offsets[i + 1];
                if (mouse)
                {
                    // Mouse coordinates are desktop pixels, so the panel's position is added;
                    // touches are scaled within the panel itself.
                    MousePress(panel, panel.Left + x, panel.Top + y);
                }
                else
                {
                    Press(panel, x, y);
                }
            }
        }

        /// <summary>
        /// Plays the user on the calibration screens while a job runs: each step runs once a
        /// calibration panel is shown and waits for input. After the last step, or 20 s, a panel
        /// still waiting gets Esc and Enter, and message boxes get OK, so that no test hangs.
        /// </summary>
        public sealed class User : IDisposable
        {
            private readonly Queue<Action<CalibrationPanelForm>> steps;
            private readonly Timer timer = new Timer { Interval = 50 };
            /// <summary>
            /// The 20 s deadline starts when User is constructed, not when the first step runs.
            /// </summary>
            private readonly DateTime deadline = DateTime.Now.AddSeconds(20);
            /// <summary>
            /// One entry per step that has run, holding the panel it ran on, so a screen serving
            /// two steps appears twice.
            /// </summary>
            public readonly List<CalibrationPanelForm> Panels = new List<CalibrationPanelForm>();
            public readonly Dialogs Boxes = new Dialogs(DialogResult.OK);

            public User(params Action<CalibrationPanelForm>[] steps)
            {
                this.steps = new Queue<Action<CalibrationPanelForm>>(steps);
                timer.Tick += Tick;
                timer.Start();
            }

            private void Tick(object sender, EventArgs e)
            {
                // Only a visible panel with PanelActive set is worked; otherwise the tick does
                // nothing and waits for the next one.
                CalibrationPanelForm panel = Application.OpenForms.OfType<CalibrationPanelForm>().FirstOrDefault(f => f.Visible && f.PanelActive);
                if (panel == null)
                {
                    return;
                }
                // Each tick runs one step at most, so the next step waits for a later tick that
                // finds an active panel. Steps still queued after the deadline are dropped.
                if ((0 < steps.Count) && (DateTime.Now < deadline))
                {
                    Panels.Add(panel);
                    steps.Dequeue()(panel);
                }
                else
                {
                    // Once the steps are used up or time is out, Esc and then Enter go to the
                    // active panel on every tick.
                    Key(panel, 27);
                    Key(panel, 13);
                }
            }

            public void Dispose()
            {
                // Stopping the timer ends the stepping, and Boxes is disposed too, so its OK
                // answers stop as well.
                timer.Dispose();
                Boxes.Dispose();
            }
        }
    }
}
