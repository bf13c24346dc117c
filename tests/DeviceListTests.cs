/*
 * Checks the device list, the device status check, the list control's reselection and the driver
 * registry access against the simulated machine that TestMachine sets up for each test. Each test
 * changes the machine through the unmanaged device-manager calls or by rewriting its device table.
 * It then builds fresh DeviceList, DeviceStatusCheck or DriverRegAccess objects, so that each
 * assertion sees the changed state.
 */
using System.Linq;
using MultiMonitorControler.DeviceInfomation;
using MultiMonitorControler.RegstryAccess;
using MultiMonitorControler.Unmanaged;
using Xunit;

namespace MultiMonitorControler.Tests
{
    /// <summary>
    /// The rules of the device list and the status check that the pages rest on.
    /// </summary>
    public class DeviceListTests
    {
        const string Usb = @"USB\VID_1234&PID_0001&MI_00\6&2B3C4D5E&0&0000";
        const string Com = @"ACPI\PNP0501\1";

        /// <summary>
        /// Scans the list in order and returns the type of the first entry whose instance ID
        /// matches. It returns -1 when the device is not in the list, which is how a filter that
        /// leaves the device out shows up.
        /// </summary>
        static int TypeOf(DeviceList list, string inst)
        {
            for (int i = 0; i < list.getNumber(); i++)
            {
                if (list.getInstId(i) == inst) { return list.getDevType(i); }
            }
            return -1;
        }

        [Fact]
        public void DeviceTypeBits_FollowDriverAndServiceEntry()
        {
            using (new TestMachine())
            {
                // With filter 0x1300, the USB controller is reported as 0x0100 and the serial port
                // as 0x0200. Filter 0x2100 leaves the USB controller out while nothing is
                // installed.
                var list = new DeviceList(0x1300, 0, null);
                Assert.Equal(0x0100, TypeOf(list, Usb));
                Assert.Equal(0x0200, TypeOf(list, Com));
                Assert.Equal(-1, TypeOf(new DeviceList(0x2100, 0, null), Usb));

                // The driver alone makes an unknown device; with its service key it is listed as installed.
                Assert.Equal(0, UnmanagedControler.exDevMgrInstall(new AppInformation.AppInfo().getDriverPath + "/TouchFilter.inf", Usb));
                // A new list is built after each change, and the same filter now reports 0x4000
                // for the USB controller.
                Assert.Equal(0x4000, TypeOf(new DeviceList(0x1300, 0, null), Usb));
                Assert.True(new DriverRegAccess(Usb).CreateKey());
                Assert.Equal(0x1000, TypeOf(new DeviceList(0x1300, 0, null), Usb));
                Assert.Equal(0x2000, TypeOf(new DeviceList(0x2100, 0, null), Usb));
                Assert.False(new DeviceList(0x2100, 0, null).getNotUsed(0));

                // Disabling the controller makes the flag read at index 0 of a fresh 0x2100 list
                // true.
                UnmanagedControler.exDevMgrDeviceDisable(Usb);
                Assert.True(new DeviceList(0x2100, 0, null).getNotUsed(0));
            }
        }

        [Fact]
        public void StatusCheck_FailsOnAChildWithAProblem()
        {
            using (new TestMachine())
            {
                var check = new DeviceStatusCheck(Usb);
                Assert.True(check.chkChildDevice());
                // Three children are saved for the controller. The child disabled next is read
                // back at index 1 of these saved children.
                Assert.Equal(3, check.getSaveChildNum);

                UnmanagedControler.exDevMgrDeviceDisable(@"HID\VID_1234&PID_0001&MI_00&COL02\7&3C4D5E6F&0&0001");
                check = new DeviceStatusCheck(Usb);
                // The controller itself still passes and only the child check fails. That child
                // has problem code 22 and bit 0x8 of its status clear.
                Assert.True(check.chkDevice());
                Assert.False(check.chkChildDevice());
                Assert.Equal(22, check.getSaveChildProb(1));
                Assert.Equal(0, check.getSaveChildSt(1) & 0x8);
            }
        }

        [Fact]
        public void ReselectDropsASelectionPastTheShorterList()
        {
            using (var m = new TestMachine())
            {
                var box = new System.Windows.Forms.ListBox();
                var ctl = new DeviceListCtl(box, 0x1300, 0, 0);
                ctl.Display();
                box.SelectedIndex = box.Items.Count - 1;
                // Removing the serial port's row shortens the table by one, so the selected last
                // index is past the end of the rebuilt list. exDevMgrInit is called before
                // UpdateReselect so that the device manager works from the shortened table.
                System.IO.File.WriteAllLines(System.IO.Path.Combine(m.State, "devices"), m.Lines("devices").Where(l => !l.StartsWith(Com + "\t")));
                UnmanagedControler.exDevMgrInit();
                ctl.UpdateReselect();
                Assert.Equal(-1, box.SelectedIndex);
            }
        }

        [Fact]
        public void RegistryKeepsTheDriverStatusAsANumberAndDeletesTheNamedSubkey()
        {
            using (new TestMachine())
            {
                var reg = new DriverRegAccess(Usb);
                Assert.True(reg.CreateKey());
                var child = new UnmanagedControler.REG_ACCESS { key = reg.RA.key, str = "STATUS" };
                // Creates a STATUS subkey under the controller's driver key, opened from the key
                // handle that the DriverRegAccess holds in RA.
                UnmanagedControler.exCreateRegKey(ref child);
                reg.StatusDriverEntry = 3;
                // A second DriverRegAccess reads back the number 3, so the value lives in the
                // registry rather than in the object.
                Assert.Equal(3, new DriverRegAccess(Usb).StatusDriverEntry);

                // DeleteRegKey returns 0 here. The driver key survives, and the status reads -1
                // once the STATUS subkey is gone.
                Assert.Equal(0, reg.DeleteRegKey("STATUS"));
                Assert.True(new DriverRegAccess(Usb).CheckKey());
                Assert.Equal(-1, new DriverRegAccess(Usb).StatusDriverEntry);
            }
        }
    }
}
