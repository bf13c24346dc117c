using System;

namespace MultiMonitorControler.RegstryControler
{
    /// <summary>
    /// マルチモニタドライバ関連 レジストリ処理
    /// </summary>
    class MMTPRegControler : Base.RegstryControlerBase
    {
        // 0372 処理で直接参照している定義 
        // DrvRegProcKeyCreated() in Digimon0132Drv/Main/Drv/DrvReg.cpp
        private const String TARGET_REG_ROOT      = "HKEY_LOCAL_MACHINE";
        /// <summary>
        /// register writes one subkey per monitor number under this HKLM key, which needs
        /// administrator rights.
        /// </summary>
        private const String TARGET_REG_KEY       = @"SYSTEM\CurrentControlSet\services\TouchFilter\DisplayInfo";
        private const String REG_KEY_DISPLAY_DEVICE_CLASS = @"SYSTEM\CurrentControlSet\Control\DeviceClasses\{e6f07b5f-ee97-4a90-b076-33f57bf4eaa7}";


        public MMTPRegControler()
        {
        }

        /// <summary>
        /// マルチモニタドライバ用 uid取得 win7/vista対応
        /// </summary>
        /// <param Name="DISPLAY_DEVICE">希望するモニタ名称</param>
        /// <returns>仮想端子番号取得</returns>
        public String getUID(Unmanaged.UnmanagedControler.DISPLAY_DEVICE dd)
        {
            // get uid from registry
            String subkeyStr = dd.DeviceKey.Substring(dd.DeviceKey.IndexOf("System"));
            
            // DeviceKey is cut from the first "System" to give a path relative to HKLM. Example:
            // "\Registry\Machine\System\CurrentControlSet\..." becomes
            // "System\CurrentControlSet\...".
            Microsoft.Win32.RegistryKey subkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subkeyStr);
            // The value name is the part of DeviceName after its last backslash plus "_UID1", e.g.
            // "\\.\DISPLAY1" gives "DISPLAY1_UID1". A missing key or value throws.
            String value = dd.DeviceName.Substring(1 + dd.DeviceName.LastIndexOf(@"\")) + "_UID1";
            String uid = subkey.GetValue(value).ToString();
            subkey.Close();
            return (uid);
        }

        /// <summary>
        /// ディスプレイデバイスキー内をuidで転送しデバイスパスを参照
        /// </summary>
        public String searchSymbolicLink(String uid)
        {
            int loop;
            // Returns the first subkey that has a "#\Control" child and whose uid.Length
            // characters after "UID" equal uid, or null if none does.
            Microsoft.Win32.RegistryKey key        = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REG_KEY_DISPLAY_DEVICE_CLASS);
            Microsoft.Win32.RegistryKey linkKey;
            String[]                    linkName   = key.GetSubKeyNames();
            String                      targetName;

            for (loop = 0; loop < linkName.Length; loop++)
            {
                try
                {
                    // Entries that cannot be opened are skipped.
                    linkKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REG_KEY_DISPLAY_DEVICE_CLASS +
                            @"\" + linkName[loop] + @"\#\Control");
                }
                catch
                {
                    continue;
                }
                if (null != linkKey)
                {
                    linkKey.Close();
                    targetName = linkName[loop].Substring(3 + linkName[loop].IndexOf(@"UID"), uid.Length);
                    if (uid == targetName)
                    {
                        key.Close();
                        return (linkName[loop]);
                    }
                }
            }
            key.Close();
            return (null);
        }


        /// <summary>
        /// モニタ情報をレジストリに登録
        /// </summary>
        /// <param Name="String">モニタ名称</param>
        /// <param Name="int">モニタ番号</param>
        /// <param Name="int">端子番号</param>
        public void register(String name, int monitorNum, int terminalNum)
        {
            // Only the "##?#" prefix is restored to "\\?\"; other '#' characters stay. Example:
            // "##?#DISPLAY#X" becomes "\\?\DISPLAY#X".
            name = name.Replace(@"##?#", @"\\?\");

            // for win64 format:D4 -> D
            // register of "number digit of monitor number" and "number digit of terminiaml number" 
            // will be absent. Because number digit of register werea limited.
            String monitorNumStr = monitorNum.ToString("0000");

            // delete register
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(TARGET_REG_KEY + @"\" + monitorNumStr, false);

            // new register
            Microsoft.Win32.RegistryKey key;
            // The subkey name is monitorNum padded to four digits, e.g. 3 gives "0003". It was
            // deleted just above (a missing key is ignored), so it holds only this value: name
            // mapped to terminalNum as a DWORD.
            key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(TARGET_REG_KEY + @"\" + monitorNumStr);
            key.SetValue(name, terminalNum);
            key.Close();
        }
    }
}
