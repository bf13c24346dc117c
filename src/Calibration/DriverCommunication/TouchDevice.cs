/*
 * Finds a touch controller's communication and raw-input child devices under a parent display
 * device and sends fixed-layout command packets to the communication device. Construction runs
 * TouchDeviceEntry, which loads identifiers from settings and lets TouchDeviceFind walk the
 * parent's children, building device paths from matching hardware-ID usages; it then binds
 * driverRW to the communication path. Each packet is a char array of driverRW.maxSize holding the
 * header, the command, a count, a sub-command code and its arguments. SendData opens, writes and
 * closes the device on every call and leaves the failing stage in falseDetail.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace Calibration.DriverCommunication
{
    /// <summary>
    /// Wraps one touch controller found under a parent display device; every send method but
    /// SendChangeMonitorId and SendChangePartsConfig needs state 1, which is only set when a
    /// child device matched the communication usage.
    /// </summary>
    public class TouchDevice
    {
        /// <summary>
        /// Bound once in TouchDeviceEntry: to the found path normally, or to an empty path in the
        /// catch.
        /// </summary>
        private DriverReadWrite driverRW;

        /// <summary>
        /// Searches without raw-input matching, so rawInputDeviceSymbol stays empty and the
        /// non-mouse raw-input settings are loaded.
        /// </summary>
        public TouchDevice(string _parDev)
        {
            Trace.WriteLine("TRACE: TouchDevice() ################################## in");
            Trace.WriteLine("TRACE: TouchDevice() Par=" + _parDev);

            TouchDeviceEntry(_parDev, false, false);

            Trace.WriteLine("TRACE: TouchDevice() ################################## out");
        }

        /// <summary>
        /// Also matches the raw-input child; _mouse picks the mouse variants of its GUID and usage
        /// settings.
        /// </summary>
        public TouchDevice(string _parDev, bool _mouse)
        {
            Trace.WriteLine("TRACE: TouchDevice() ################################## in");
            Trace.WriteLine("TRACE: TouchDevice() Par=" + _parDev + " Mode=" + _mouse.ToString());

            TouchDeviceEntry(_parDev, true, _mouse);

            Trace.WriteLine("TRACE: TouchDevice() ################################## out");
        }

        //================================================================
        // public method
        //================================================================
        public bool Start()
        {
            // Only reads state; no device is opened here.
            if (1 != state) return (false);
            return (true);
        }

        public void Finish()
        {
            // Once state is 0, every send that checks state returns false with detail 9 until a
            // new instance is built.
            if (1 == state)
            {
                state = 0;
            }
        }

        /// <summary>
        /// Any non-zero _value sets the adjustment flag, while the scan-stop and auto-output flags
        /// are always sent clear. Example: 5 sends flag 0x04 and 0 sends 0x00.
        /// </summary>
        public bool SendAdjustment(int _value)
        {
            if (1 != state)
            {
                falseDetail = 9;
                return (false);
            }
            return (SendChangePoint(false, (0 == _value ? false : true), false));
        }

        public bool SendReverseXY(bool _reverseX, bool _reverseY)
        {
            if (1 != state)
            {
                falseDetail = 9;
                return (false);
            }
            return (SendChangeReverse(_reverseX, _reverseY));
        }

        /// <summary>
        /// _value is sent as degrees and split into two bytes by SendChangeRotation.
        /// </summary>
        public bool SendRotation(int _value)
        {
            if (1 != state)
            {
                falseDetail = 9;
                return (false);
            }
            return (SendChangeRotation(_value));
        }

        public bool SendMonitorMappingChanged()
        {
            if (1 != state)
            {
                falseDetail = 9;
                return (false);
            }
            return (SendChangeMonitorMapping());
        }

        /// <summary>
        /// Both debug calls send sub-command 14; only the mode char differs, 1 here and 0 in
        /// SendDriverModeDebugOff.
        /// </summary>
        public bool SendDriverModeDebugOn()
        {
            if (1 != state)
            {
                falseDetail = 9;
                return (false);
            }
            return (SendChangeDriverMode((Char)1));
        }
        public bool SendDriverModeDebugOff()
        {
            if (1 != state)
            {
                falseDetail = 9;
                return (false);
            }
            return (SendChangeDriverMode((Char)0));
        }

        // ==== Structure ====
        public char packetHeader { get; set; }
        /// <summary>
        /// Together with packetHeader, these are the first two chars of every packet, taken from
        /// settings at construction.
        /// </summary>
        public char packetCommand { get; set; }

        /// <summary>
        /// The usage strings are compared with each child's hardware-ID usage, and the GUID strings
        /// are appended to the paths of matching children.
        /// </summary>
        public string communicationDeviceGuid { get; set; }
        public string communicationHwIdUsage { get; set; }
        public string rawInputDeviceGuid { get; set; }
        public string rawInputHwIdUsage { get; set; }
        /// <summary>
        /// Parent instance whose children are searched.
        /// </summary>
        public string parDeviceInst { get; set; }
        /// <summary>
        /// Device paths built by TouchDeviceFind; they stay empty when no child matched.
        /// </summary>
        public string communicationDeviceSymbol { get; set; }
        public string rawInputDeviceSymbol { get; set; }
        /// <summary>
        /// 1 only after a communication child matched; 0 before the search, after any exception
        /// during it, and after Finish.
        /// </summary>
        public int state { get; set; }
        /// <summary>
        /// 0 means success, 1 open failed, 2 write failed, and 9 means the call was refused because
        /// state was not 1.
        /// </summary>
        public int falseDetail { get; set; }            // communication error detail

        //================================================================
        // private method
        //================================================================
        private void TouchDeviceEntry(string _parDeviceInst, bool _findMode, bool _mouse)
        {
            packetHeader = (char)(MultiMonitorControler.Properties.Settings.Default.TouchDevicePacketHeader);
            packetCommand = (char)(MultiMonitorControler.Properties.Settings.Default.TouchDevicePacketCommand);
            
            communicationDeviceGuid = MultiMonitorControler.Properties.Settings.Default.TouchDeviceGuidCommunication;
            communicationHwIdUsage = MultiMonitorControler.Properties.Settings.Default.TouchDeviceHwIdUsageCommunication;

            rawInputDeviceGuid = (_mouse ? MultiMonitorControler.Properties.Settings.Default.TouchDeviceGuidRawInputMouse : MultiMonitorControler.Properties.Settings.Default.TouchDeviceGuidRawInput);
            rawInputHwIdUsage = (_mouse ? MultiMonitorControler.Properties.Settings.Default.TouchDeviceHwIdUsageRawInputMouse : MultiMonitorControler.Properties.Settings.Default.TouchDeviceHwIdUsageRawInput);

            // Reset before the search so a search that matches nothing leaves state 0 and empty
            // paths.
            state = 0;
            parDeviceInst = _parDeviceInst;
            communicationDeviceSymbol = "";
            rawInputDeviceSymbol = "";

            // An exception from the device search or from DriverReadWrite lands in the catch,
            // which discards any partial match and binds driverRW to an empty path.
            try {
                TouchDeviceFind(_findMode, _mouse);
                driverRW = new DriverReadWrite(communicationDeviceSymbol);
                Trace.WriteLine("TRACE: TouchDevice() state = " + state.ToString());
            }
            catch {
                state = 0;
                communicationDeviceSymbol = "";
                rawInputDeviceSymbol = "";
                driverRW = new DriverReadWrite("");
                Trace.WriteLine("CATCH: TouchDevice() state = " + state.ToString());
            }

            return;
        }

        private void TouchDeviceFind(bool _findMode, bool _mouse)
        {
            string targetCommunicationGuid;
            string targetRawDataGuid;
            string targetCommunicationHwIdUsage;
            string targetRawDataHwIdUsage;
            MultiMonitorControler.DeviceInfomation.DeviceStatusCheck ck;

            targetCommunicationGuid = communicationDeviceGuid;
            targetRawDataGuid = rawInputDeviceGuid;
            targetCommunicationHwIdUsage = communicationHwIdUsage;
            targetRawDataHwIdUsage = rawInputHwIdUsage;

            // DeviceStatusCheck lists the children of the parent instance, and each child is
            // examined through its registry entry below.
            ck = new MultiMonitorControler.DeviceInfomation.DeviceStatusCheck(parDeviceInst);

            ck.chkChildDevice();

            if (0 < ck.getSaveChildNum)
            {
                Trace.WriteLine("TRACE: TouchDevice() Target1=" + targetCommunicationHwIdUsage);
                Trace.WriteLine("TRACE: TouchDevice() Target2=" + targetRawDataHwIdUsage);

                // Every child is checked without stopping at a hit, so when several children
                // match, the path of the last one is kept.
                for (int i = 0; i < ck.getSaveChildNum; i++)
                {
                    MultiMonitorControler.RegstryAccess.DeviceEnumRegAccess dera = new MultiMonitorControler.RegstryAccess.DeviceEnumRegAccess(ck.getSaveChildInst(i));

                    string HardwareID;
                    string HardwareID2Usage;
                    HardwareID = dera.HardwareIDEntry;
                    HardwareID2Usage = dera.GetHardwareID2Usage();

                    Trace.WriteLine("TRACE: TouchDevice() list[" + i.ToString() + "] " + ck.getSaveChildInst(i) + "," + dera.GetHardwareID2UsagePage().ToString("X").PadLeft(4, '0') + "," + dera.GetHardwareID2UsageID().ToString("X").PadLeft(4, '0') + "," + dera.GetHardwareID2System());

                    string id, symbolId;
                    id = ck.getSaveChildInst(i);
                    // The instance path becomes a device path by turning backslashes into '#',
                    // prefixing \\?\ and appending '#' plus the GUID setting. Example: child
                    // HID\A\1 gives \\?\HID#A#1# followed by the GUID.
                    symbolId = id.Replace("\\", "#");

                    // device symbol para 1
                    if (MultiMonitorControler.Misc.CompareStringToUpper(targetCommunicationHwIdUsage, HardwareID2Usage))
                    {
                        communicationDeviceSymbol = "\\\\?\\" + symbolId + "#" + targetCommunicationGuid;
                        // This is the only place state becomes 1; a raw-input match alone leaves
                        // it at 0.
                        state = 1;
                        Trace.WriteLine("TRACE: TouchDevice() HIT1=" + communicationDeviceSymbol);
                    }
                    // device symbol para 2
                    if (_findMode)
                    {
                        if (MultiMonitorControler.Misc.CompareStringToUpper(targetRawDataHwIdUsage, HardwareID2Usage))
                        {
                            rawInputDeviceSymbol = "\\\\?\\" + symbolId + "#" + targetRawDataGuid;
                            Trace.WriteLine("TRACE: TouchDevice() HIT2=" + rawInputDeviceSymbol);
                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// falseDetail is cleared first so a successful send reads 0. Close runs after any write
        /// attempt, successful or not, but not when Open failed.
        /// </summary>
        private bool SendData(int _size, Char[] _data)
        {
            bool result = false;

            falseDetail = 0;

            if (driverRW.Open())
            {
                driverRW.writeSize = _size;
                driverRW.writeData = _data;
                if (driverRW.Write())
                {
                    result = true;
                }
                else
                {
                    falseDetail = 2;
                }
                driverRW.Close();
            }
            else
            {
                falseDetail = 1;
            }

            return (result);
        }

        /// <summary>
        /// Flags are OR-ed bits: scan stop 0x01, adjustment 0x04 and auto output 0x80, so all three
        /// together give 0x85. Chars past index 4 stay '\0' from the array allocation.
        /// </summary>
        private bool SendChangePoint(bool _scanStop, bool _adjustment, bool _autoOutputFormat)
        {
            int changeFlag;
            int driverSize;

            driverSize = driverRW.maxSize;

            // Format Setting
            changeFlag = 0;
            changeFlag |= (_scanStop ? 0x01 : 0x00);
            changeFlag |= (_adjustment ? 0x04 : 0x00);
            changeFlag |= (_autoOutputFormat ? 0x80 : 0x00);

            Char[] writeData = new Char[driverSize];
            writeData[0] = packetHeader;
            writeData[1] = packetCommand;
            // In every packet here, the count at index 2 equals the sub-command plus its argument
            // chars: 2 here, for code 8 and one flag.
            writeData[2] = (Char)2;
            writeData[3] = (Char)8;
            writeData[4] = (Char)changeFlag;

            return (SendData(driverSize, writeData));
        }

        /// <summary>
        /// X reverse is bit 0x01 and Y reverse is 0x02, so reversing both sends 0x03.
        /// </summary>
        private bool SendChangeReverse(bool _rx, bool _ry)
        {
            int x, y;
            int driverSize;
            x = (_rx ? 0x01 : 0x00);
            y = (_ry ? 0x02 : 0x00);
            driverSize = driverRW.maxSize;
            Char[] writeData = new Char[driverSize];
            writeData[0] = packetHeader;
            writeData[1] = packetCommand;
            writeData[2] = (Char)2;
            writeData[3] = (Char)9;
            writeData[4] = (Char)(x | y);
            return (SendData(driverSize, writeData));
        }

        private bool SendChangeRotation(int _deg)
        {
            // The cast to ushort keeps the low 16 bits, which are sent low byte first. Example:
            // 270 sends 0x0E then 0x01; -90 becomes 65446 and sends 0xA6 then 0xFF.
            ushort degrees = (ushort)_deg;
            int driverSize;
            driverSize = driverRW.maxSize;
            Char[] writeData = new Char[driverSize];
            writeData[0] = packetHeader;
            writeData[1] = packetCommand;
            writeData[2] = (Char)3;
            writeData[3] = (Char)10;
            writeData[4] = (Char)(0xff & degrees);
            writeData[5] = (Char)(0xff & (degrees >> 8));
            return (SendData(driverSize, writeData));
        }

        /// <summary>
        /// Sub-command 11 takes no arguments, so the count is 1.
        /// </summary>
        private bool SendChangeMonitorMapping()
        {
            int driverSize;
            driverSize = driverRW.maxSize;
            Char[] writeData = new Char[driverSize];
            writeData[0] = packetHeader;
            writeData[1] = packetCommand;
            writeData[2] = (Char)(1);
            writeData[3] = (char)(11);
            return (SendData(driverSize, writeData));
        }

        private bool SendChangeDriverMode(Char _mode)
        {
            int driverSize;
            driverSize = driverRW.maxSize;
            Char[] writeData = new Char[driverSize];
            writeData[0] = packetHeader;
            writeData[1] = packetCommand;
            writeData[2] = (Char)(2);
            writeData[3] = (char)(14);
            writeData[4] = _mode;
            return (SendData(driverSize, writeData));
        }

        /// <summary>
        /// The id char goes unchanged at index 4 as the only argument of sub-command 12.
        /// </summary>
        public bool SendChangeMonitorId(Char id) {
            int driverSize;
            driverSize = driverRW.maxSize;
            Char[] writeData = new Char[driverSize];
            writeData[0] = packetHeader;
            writeData[1] = packetCommand;
            writeData[2] = (Char)(2);
            writeData[3] = (char)(12);
            writeData[4] = id;
            return (SendData(driverSize, writeData));
        }

        /// <summary>
        /// Sub-command 13 takes no arguments; like SendChangeMonitorId, it runs whatever the state
        /// is.
        /// </summary>
        public bool SendChangePartsConfig() {
            int driverSize;
            driverSize = driverRW.maxSize;
            Char[] writeData = new Char[driverSize];
            writeData[0] = packetHeader;
            writeData[1] = packetCommand;
            writeData[2] = (Char)(1);
            writeData[3] = (char)(13);
            return (SendData(driverSize, writeData));
        }
    }
}
