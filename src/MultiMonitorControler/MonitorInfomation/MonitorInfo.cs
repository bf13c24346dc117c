/*
 * Collects everything known about one screen, given by a 1-based index, by filling a screen
 * rectangle, display device, orientation option, physical monitor and touch (DIGIMON_INFO) record
 * through UnmanagedControler queries, then attaching a DevServiceInfo. Both constructors route
 * into MonitorInfoInit; the one-argument form passes an empty target and null, so every value
 * comes from the unmanaged queries. The DevServiceInfo is either the one supplied or built from a
 * parameter string looked up by the touch instance through the device-manager Begin/GetPar/End
 * calls. Properties read or overwrite the stored records afterwards, and ToString turns them into
 * a one-line label.
 */
using System;
using System.Text;
using System.Diagnostics;
using MultiMonitorControler.Unmanaged;
using MultiMonitorControler.Properties;
using MultiMonitorControler.DevServiceInfomation;
using MultiMonitorControler.RegstryAccess;

namespace MultiMonitorControler.MonitorInfomation
{
    class MonitorInfo
    {
        /// <summary>
        /// 1-based; every unmanaged query receives index - 1, so index 1 reads entry 0.
        /// </summary>
        private int index;                                               // 1-
        /// <summary>
        /// Only stored and returned; the one-argument constructor sets it to 0.
        /// </summary>
        private int inputType;                                           // InputSourceID
        private UnmanagedControler.RECT ddr;                             // Display Screen Info
        private UnmanagedControler.DISPLAY_DEVICE ddi;                   // Display Device Info
        private UnmanagedControler.DISPLAY_DEVICE_OPTION ddopt;          // Display Device Info Option
        private UnmanagedControler.PHYSICAL_MONITOR pmi;                 // Display Physical Name
        private UnmanagedControler.DIGIMON_INFO dmi;                     // Display Physical TP
        private DevServiceInfo dsi;                                      // Digimon Original Data

        public MonitorInfo(Int32 _index)
        {
            Trace.WriteLine("TRACE: MonitorInfo() in index=" + _index.ToString());
            MonitorInfoInit(_index, 0, "", null);
            Trace.WriteLine("TRACE: MonitorInfo() out");
        }

        public MonitorInfo(Int32 _index, Int32 _inputType, String _targetInst, DevServiceInfo _targetDsi)
        {
            Trace.WriteLine("TRACE: MonitorInfo() in index=" + _index.ToString() + " type=" + _inputType.ToString() + " target=" + _targetInst);
            MonitorInfoInit(_index, _inputType, _targetInst, _targetDsi);
            Trace.WriteLine("TRACE: MonitorInfo() out");
        }

        private void MonitorInfoInit(Int32 _index, Int32 _inputType, String _targetInst, DevServiceInfo _targetDsi)
        {
            index = _index;
            inputType = _inputType;
            // Screen
            ddr = new UnmanagedControler.RECT();
            ddi = new UnmanagedControler.DISPLAY_DEVICE();
            pmi = new UnmanagedControler.PHYSICAL_MONITOR();
            // The records are created empty first so the query can fill them by ref.
            UnmanagedControler.exGetMonitorInfo((index - 1), ref ddr, ref ddi, ref pmi);
            ddopt = new UnmanagedControler.DISPLAY_DEVICE_OPTION();
            UnmanagedControler.exGetMonitorOption((index - 1), ref ddopt);
            Trace.WriteLine("TRACE: MonitorInfo exGetMonitorOption() DisplayOrientation=" + ddopt.DisplayOrientation.ToString());
            // Digimon
            dmi = new UnmanagedControler.DIGIMON_INFO();
            // touchInst is preset before exGetDigimonInfo receives the record by ref: empty when
            // DigimonTouchInstFindReg is set, otherwise a non-empty marker.
            dmi.touchInst = ((Settings.Default.DigimonTouchInstFindReg)?(""):("NOT FIND REG"));
            UnmanagedControler.exGetDigimonInfo((index - 1), ref dmi);
            // _targetInst must not be null (the one-argument constructor passes ""); a non-empty
            // value replaces the queried touch instance and forces touchCount to 1.
            if (0 < _targetInst.Length)
            {
                dmi.touchInst = _targetInst;
                dmi.touchCount = 1;
            }
            // ServiceKey
            if (null != _targetDsi)
            {
                dsi = _targetDsi;
            }
            else
            {
                // param
                StringBuilder ServiceKeyParam = new StringBuilder(1024);
                // The buffer starts empty, so if no touch instance is known or Begin fails,
                // DevServiceInfo is built from an empty string.
                ServiceKeyParam.Length = 0;
                ServiceKeyParam.Append("");
                if (0 < dmi.touchInst.Length)
                {
                    Int32 matchingIndex = 0;
                    // GetPar and End run only after Begin returns 0; matchingIndex carries Begin's
                    // result into GetPar.
                    if (0 == UnmanagedControler.exDevMgrInstanceInfoBegin(dmi.touchInst, ref matchingIndex))
                    {
                        UnmanagedControler.exDevMgrInstanceInfoGetPar(ServiceKeyParam, ref matchingIndex);
                        UnmanagedControler.exDevMgrInstanceInfoEnd();
                    }
                }
                dsi = new DevServiceInfo(ServiceKeyParam.ToString());
            }
        }

        // ########################################

        public Int32 getIndex { get { return index; } }

        public Int32 getInputType { get { return inputType; } }

        public UnmanagedControler.RECT getDDR { get { return ddr; } }

        public UnmanagedControler.DISPLAY_DEVICE getDDI { get { return ddi; } }

        public UnmanagedControler.DISPLAY_DEVICE_OPTION getDDOpt { get { return ddopt; } }

        public UnmanagedControler.PHYSICAL_MONITOR getPMI { get { return pmi; } }

        public UnmanagedControler.DIGIMON_INFO getDMI { get { return dmi; } }

        public DevServiceInfo getDSI { get { return dsi; } }

        /// <summary>
        /// Replacing dsi changes what getTpParID, getMonitorID, getTpRegFile, getPortInst and
        /// getRegEntryChk return.
        /// </summary>
        public DevServiceInfo setDSI { set { dsi = value; } }

        // ########################################

        public String getDeviceName { get { return ddi.DeviceName; } }

        public Int32 getStateFlags { get { return ddi.stateflags; } }

        public Int32 getDisplayOrientation { get { return ddopt.DisplayOrientation; } }

        // ########################################

        public String getPhysicalName { get { return pmi.szPhysicalMonitorDescription; } }

        public String getTpSymbol { get { return dmi.touchSymbol; } }

        public String getMoniInstanceID { get { return dmi.monitorInst; } }

        public String getTpInstanceID { get { return dmi.touchInst; } }

        public String getEdidName { get { return dmi.edidName; } }

        public Int32 getTouchCount { get { return dmi.touchCount; } }

        public Int32 getTypeMirr { get { return dmi.typeMirr; } }

        /// <summary>
        /// These setters change the records held by this object.
        /// </summary>
        public String setMonitorInst { set { dmi.monitorInst = value; } }

        public String setMonitorSymbol { set { dmi.monitorSymbol = value; } }

        public String setTouchInst { set { dmi.touchInst = value; } }

        public String setTouchSymbol { set { dmi.touchSymbol = value; } }

        public Int32 setTouchCount { set { dmi.touchCount = value; } }

        public Int32 setTypeMirr { set { dmi.typeMirr = value; } }

        public String setEdidName { set { dmi.edidName = value; } }

        public String setPhysicalName { set { pmi.szPhysicalMonitorDescription = value; } }

        // ########################################

        public String getTpParID { get { return dsi.getKey; } }

        public Int32 getMonitorID { get { return dsi.getMoniID; } }

        public String getTpRegFile { get { return dsi.getRegFile; } }

        public String getPortInst { get { return dsi.getPort; } }

        public Boolean getRegEntryChk { get { return dsi.getEntryChk; } }

        // ########################################

        public override String ToString()
        {
            // Name falls back from EDID name to physical description to the Unregistered text;
            // monitor ID shows only when above 0, e.g. EDID "" with description "ABC" and ID 2
            // gives "ABC/2", ID 0 gives "ABC/" plus the NotSet text.
            String monitorNow = ((0 < getEdidName.Length) ? (getEdidName) : ((0 < getPhysicalName.Length) ? (getPhysicalName) : (" (" + Resources.Unregistered + ") ")))
                    + "/"
                    + ((0 < getMonitorID) ? (getMonitorID.ToString()) : (Resources.NotSet));
            // The registry file name shows in parentheses only when getRegEntryChk is true and the
            // name is non-empty; otherwise the NotSet text is shown.
            String digimonNow = ((!getRegEntryChk)?(" (" + Resources.NotSet + ") "):((0 < getTpRegFile.Length) ?(" (" + getTpRegFile + ") ") : (" (" + Resources.NotSet + ") ")));
            MonitorState ms = new MonitorState(getStateFlags);
            String stateNow = "";
            return (monitorNow + digimonNow + stateNow);
        }
    }
}
