/*
 * DisplayData extends MonitorInfo with local copies of the display data the base class holds, read
 * at construction through getIndex, getDDR, getDDI and the related members. Its public properties
 * read these copies or the service info. Their set accessors are empty, so assignments to them are
 * discarded. Changes go through the Set methods, each of which writes both the local copy and the
 * matching inherited setter so the two stay in step. MonitorMapping declares only an empty
 * constructor.
 */
using MultiMonitorControler.Unmanaged;

namespace MultiMonitorControler
{
    class MonitorMapping
    {
        public MonitorMapping()
        {
        }
    }

    class DisplayData : MonitorInfomation.MonitorInfo
    {
        public enum conType { TYPE_NONE = 0, TYPE_MIRR = 1 }
        // メンバ変数のバックアップ
        private int _index;
        private int _inputType;
        private UnmanagedControler.RECT _displayRects;
        private UnmanagedControler.DISPLAY_DEVICE _displayInfos;
        private UnmanagedControler.DISPLAY_DEVICE_OPTION _displayOptions;
        private UnmanagedControler.PHYSICAL_MONITOR _monitors;
        private UnmanagedControler.DIGIMON_INFO _digimonInfos;
        private DevServiceInfomation.DevServiceInfo _serviceInfo;

        // プロパティ郡
        public int index { get { return _index; } set { }}
        public int inputType { get { return _inputType; } set { } }

        public UnmanagedControler.DISPLAY_DEVICE displayInfos { get { return _displayInfos; } set { }}
        public UnmanagedControler.DISPLAY_DEVICE_OPTION displayOptions { get { return _displayOptions; } set { }}
        public UnmanagedControler.PHYSICAL_MONITOR monitors { get { return _monitors; } set { }}
        public UnmanagedControler.RECT displayRects { get { return _displayRects; } set { }}
        public UnmanagedControler.DIGIMON_INFO digimonInfos { get { return _digimonInfos; } set { }}
        public void SetMonitorInst(string value) { _digimonInfos.monitorInst = value; setMonitorInst = value; }
        public void SetMonitorSymbol(string value) { _digimonInfos.monitorSymbol = value; setMonitorSymbol = value; }
        public void SetTouchInst(string value) { _digimonInfos.touchInst = value;setTouchInst = value; }
        public void SetTouchSymbol(string value) { _digimonInfos.touchSymbol = value;setTouchSymbol = value; }
        public void SetTouchCount(int value) { _digimonInfos.touchCount = value;setTouchCount = value; }
        public void SetTypeMirr(int value) { _digimonInfos.typeMirr = value; setTypeMirr = value; }
        public void SetPhysicalMonitorDescription(string value) { _monitors.szPhysicalMonitorDescription = value; setPhysicalName = value; }
        public void SetEDIDName(string value) { _digimonInfos.edidName = value; setEdidName = value; }

        public string MonitorDeviceID { get { return _displayInfos.DeviceID; } set { } }
        public string MonitorDeviceName { get { return _displayInfos.DeviceName; } set { } }

        public DevServiceInfomation.DevServiceInfo serviceInfo { get { return _serviceInfo; } set { } }

        public string getKey { get { return _serviceInfo.getKey; } set { } }
        public string getRegFile { get { return _serviceInfo.getRegFile; } set { } }
        public string getPort { get { return _serviceInfo.getPort; } set { } }
        public int getMoniID { get { return _serviceInfo.getMoniID; } set { } }
        /// <summary>
        /// Write-only: the ID is written into _serviceInfo, the service info stored at
        /// construction.
        /// </summary>
        public int setMoniID { set { _serviceInfo.setMoniID = value; } }
        public bool getEntryChk { get { return _serviceInfo.getEntryChk; } set { } }


        public DisplayData(int _index)
            : base(_index)
        {
            this._index = getIndex;
            _inputType = getInputType;
            _displayRects = getDDR;
            _displayInfos = getDDI;
            _displayOptions = getDDOpt;
            _monitors = getPMI;
            _digimonInfos = getDMI;

            // The single-index constructor starts with no touch device. The touch instance and
            // symbol are empty and the count is 0, and these values are written only to the local
            // copy.
            _digimonInfos.touchInst = "";
            _digimonInfos.touchSymbol = "";
            _digimonInfos.touchCount = 0;

            // A DevServiceInfo built from an empty string is handed to the base through setDSI and
            // then read back through getDSI, so _serviceInfo holds whatever the base stored.
            setDSI = new DevServiceInfomation.DevServiceInfo("");
            _serviceInfo = getDSI;
        }

        /// <summary>
        /// Takes the input type, target instance and service info from the caller and passes them
        /// to the base. It then copies the base values as the first constructor does, but without
        /// resetting the touch fields.
        /// </summary>
        public DisplayData(int _index, int _inputType, string _targetInst, DevServiceInfomation.DevServiceInfo _targetDsi)
            : base(_index, _inputType, _targetInst, _targetDsi)
        {
            this._index = getIndex;
            this._inputType = getInputType;
            this._displayRects = getDDR;
            this._displayInfos = getDDI;
            this._displayOptions = getDDOpt;
            this._monitors = getPMI;
            this._digimonInfos = getDMI;
            this._serviceInfo = getDSI;
        }
    }
}
