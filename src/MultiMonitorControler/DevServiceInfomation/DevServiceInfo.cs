/*
 * Holds one driver registry entry, found by an instance key and read through DriverRegAccessParts.
 * The constructor loads port, reg file, monitor ID, status, monitor symbol, controller type and
 * device type once, and the getters return those stored copies. Only getPartsType goes back to the
 * registry on every read. setMoniID lets a caller replace the monitor ID afterwards.
 */
using System.Runtime.InteropServices; //callback function
using MultiMonitorControler.RegstryAccess;

namespace MultiMonitorControler.DevServiceInfomation
{
    class DevServiceInfo
    {
        /// <summary>
        /// The type byte of a Parts### entry, as DriverRegAccessParts.Key_TypeEnum names it: a
        /// touch part with a monitor, or a raw-input (mouse) part.
        /// </summary>
        public enum DDA_PARTS_TYPE
        {
            DDA_PT_TOUCH = (int)DriverRegAccessParts.Key_TypeEnum.MonitorEntry,
            DDA_PT_MOUSE = (int)DriverRegAccessParts.Key_TypeEnum.TouchEntry
        }

        /// <summary>リストエントリがあったか</summary>
        private bool entryChk = false;

        /// <summary>リストエントリキー格納</summary>
        private string key = "";

        /// <summary>Port</summary>
        private string port = "";
        /// <summary>regファイル</summary>
        private string regFile = "";
        /// <summary>MonitorID</summary>
        private int moniID = -1;
        /// <summary>ドライバステータス</summary>
        private int status = -1;
        /// <summary>パーツの種類</summary>
        private int partsType = -1;
        /// <summary>ドライバの登戸にエントリーされているモニターのシンボル</summary>
        private string moniSymbol = "";
        /// <summary>Controllerのタイプ</summary>
        private int controllerType = -1;
        private int deviceType = -1;

        /// <summary>
        /// key must not be null. An empty key, or one for which CheckKey fails, leaves every field
        /// at its default of -1 or empty and getEntryChk false.
        /// </summary>
        public DevServiceInfo(string key)
        {
            if (0 < key.Length)
            {
                this.key = key;
                // エントリーを取得しparse
                DriverRegAccessParts regParts = new DriverRegAccessParts(this.key);
                entryChk = regParts.CheckKey();
                if (entryChk)
                {
                    port = regParts.PortEntry;
                    regFile = regParts.RegFileEntry;
                    moniID = regParts.MoniIDEntry;
                    status = regParts.StatusDriverEntry;
                    moniSymbol = regParts.MonitorSymbolEntry;
                    // partsType starts at 0 for a key that checks out and stays -1 otherwise,
                    // until getPartsType replaces it.
                    partsType = 0;
                    controllerType = regParts.ControllerTypeEntry;
                    deviceType = regParts.DeviceTypeEntry;

                }
            }
            return;
        }

        public string getKey
        {
            get { return key; }
        }
        public string getPort
        {
            get { return port; }
        }
        public string getRegFile
        {
            get { return regFile; }
        }
        public int getMoniID
        {
            get { return moniID; }
        }
        /// <summary>
        /// Write-only; getMoniID returns the value set here from then on, in place of the one read
        /// from the registry.
        /// </summary>
        public int setMoniID
        {
            set { moniID = value; }
        }
        public int getStatus
        {
            get { return status; }
        }
        public bool getEntryChk
        {
            get { return entryChk; }
        }
        public string getMoniSymbol
        {
            get { return moniSymbol; }
        }
        public int getPartsType
        {
            get
            {
                // Each read builds a new registry accessor and overwrites partsType with
                // FindPartsType's answer for the monitor and touch types. When the key is empty or
                // no longer checks out, the last stored value is returned instead.
                if (0 < key.Length)
                {
                    DriverRegAccessParts regParts = new DriverRegAccessParts(key);
                    if (regParts.CheckKey())
                    {
                        int[] entry = new int[] {(int)DriverRegAccessParts.Key_TypeEnum.MonitorEntry,
                                                 (int)DriverRegAccessParts.Key_TypeEnum.TouchEntry
                        };
                        partsType = regParts.FindPartsType(entry);
                    }
                }
                return partsType;
            }
        }
        public int getControllerType
        {
            get { return controllerType; }
        }
        public int getDeviceType
        {
            get { return deviceType; }
        }
    }
}
