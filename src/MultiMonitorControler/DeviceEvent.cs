/*
 * Registers a window for device-interface change broadcasts of the HID class, and reads the
 * interface name from each broadcast that arrives. The constructor builds a filter structure in
 * unmanaged memory and registers the form's handle with it. The form's WndProc then passes each
 * WM_DEVICECHANGE message to DeviceName. DeviceName reads the common header first and reads the
 * name only when the header says the record is a device interface.
 */
using System;
using System.Runtime.InteropServices; 
using System.Windows.Forms;

using MultiMonitorControler.Unmanaged;

namespace MultiMonitorControler
{
    /// <summary>
    /// Holds no fields. One instance is made per registered form, and DeviceName only reads the
    /// message passed to it.
    /// </summary>
    internal class DeviceEvent
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr NotificationFilteer, int Flags);

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern void HidD_GetHidGuid(ref System.Guid HidGuid);

        internal const int DBT_DEVTYP_DEVICEEINTERFACE = 5;
        internal const int DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;
        internal const int DIGCF_PRESENT = 0x00000002;
        internal const int DIGCF_DEVICEINTERFACE = 0x00000010;
        internal const int WM_DEVICECHANGE = 0x0219;

        /// <summary>
        /// This is the filter sent to RegisterDeviceNotification. Its size, as reported by
        /// Marshal.SizeOf, is written into dbcc_sizeof, so adding or changing fields changes what
        /// is registered.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class DEV_BROADCAST_DEVICEINTERFACE
        {
            internal int dbcc_sizeof;
            internal int dbcc_devicetype;
            internal int dbcc_reserved;
            internal System.Guid dbcc_classguid;
            internal short dbcc_name;
        }
        /// <summary>
        /// The header common to every broadcast, read first from LParam. dbch_deviceType decides
        /// whether the rest of the record is a device-interface record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class DEV_BROADCAST_HDR
        {
            internal int dbch_size;
            internal int dbch_deviceType;
            internal int dbch_reserved;
        }

        /// <summary>
        /// Used only to find dbcc_name's offset through Marshal.OffsetOf. The three ints and the
        /// 16-byte GUID array in front of it place that offset at 28.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal class DEV_BROADCAST_DEVICEINTERFACE_a
        {
            internal int dbcc_size;
            internal int dbcc_deviceType;
            internal int dbcc_reserved;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
            internal byte[] dbcc_classGuid;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
            internal char[] dbcc_name;
        }

        public DeviceEvent(Form form)
        {
            DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface = new DEV_BROADCAST_DEVICEINTERFACE();
            IntPtr devBroadcastDeviceInterfaceBuffer;
            int size;
            System.Guid hid;

            //デバイスの種類を設定
            hid = new System.Guid();
            // Fills hid with the HID device interface class GUID, which becomes the filter's
            // class, so only HID interfaces are reported to the form.
            HidD_GetHidGuid(ref hid);

            //構造体のサイズを取得
            size = Marshal.SizeOf(devBroadcastDeviceInterface);
            devBroadcastDeviceInterface.dbcc_sizeof = size;
            devBroadcastDeviceInterface.dbcc_devicetype = DBT_DEVTYP_DEVICEEINTERFACE;
            devBroadcastDeviceInterface.dbcc_reserved = 0;
            devBroadcastDeviceInterface.dbcc_classguid = hid;

            // 構造体を IntPtr メモリブロックにコピーする
            devBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(devBroadcastDeviceInterface, devBroadcastDeviceInterfaceBuffer, true);

            // With DEVICE_NOTIFY_WINDOW_HANDLE, notifications arrive as WM_DEVICECHANGE
            // in the form's WndProc. Reading form.Handle creates the window handle if it does not
            // exist yet. The returned notification handle is not kept.
            RegisterDeviceNotification(form.Handle, devBroadcastDeviceInterfaceBuffer, DEVICE_NOTIFY_WINDOW_HANDLE);
            // The buffer is freed straight after registration; nothing later in this class reads
            // it.
            Marshal.FreeHGlobal(devBroadcastDeviceInterfaceBuffer);
        }

        public string DeviceName(ref Message m)
        {
            DEV_BROADCAST_HDR DevBroadcastHeader = new DEV_BROADCAST_HDR();

            // 受け取った Message の LParam を DEV_BROADCAST_HDR にキャストする
            Marshal.PtrToStructure(m.LParam, DevBroadcastHeader);

            // デバイスインターフェース以外は対象外
            if (DBT_DEVTYP_DEVICEEINTERFACE != DevBroadcastHeader.dbch_deviceType)
            {
                // An empty string tells the caller to ignore the message; PanelControler tests for
                // exactly this value.
                return "";
            }
            // dbcc_name を取得できるサイズに変更する
            int stringSize = (DevBroadcastHeader.dbch_size - 32) / 2;
            // The name length comes from the header size. A dbch_size of 40 gives (40 - 32) / 2 =
            // 4 characters.
            // デバイス名を取得する
            // The UTF-16 name is read at dbcc_name's offset: Mono marshals a char array as 1-byte chars.
            string deviceNameString = Marshal.PtrToStringUni(m.LParam + (int)Marshal.OffsetOf(typeof(DEV_BROADCAST_DEVICEINTERFACE_a), "dbcc_name"), stringSize);

            return deviceNameString;
        }

    }
}
