/*
 * Reads and writes a device's settings in the registry through UnmanagedControler. The key is
 * built from application settings and the device instance id, with an optional parts subkey below
 * it. Three access records are kept: ra for the device key, ra_status for its STATUS subkey, and
 * ra_other for creating, checking and deleting keys. Each property names an entry in a shared
 * record, calls the native routine, then reads result, value, str or data back from that record,
 * so each call's output stays until the next call overwrites it. The class also converts between
 * byte and ushort arrays, turns symbolic names into instance ids, and builds and imports a .reg
 * file from a template.
 */
using System;
using System.Linq;
using MultiMonitorControler.Unmanaged;
using MultiMonitorControler.Properties;
using System.Diagnostics;
using MultiMonitorControler.AppInformation;
using MultiMonitorControler.FileControler;
using MultiMonitorControler.ProcessControler;
using System.Threading;

namespace MultiMonitorControler.RegstryAccess
{
    class DriverRegAccess
    {
        /// <summary>
        /// Path pieces set during construction; inst and parts are kept so key paths can be rebuilt
        /// for create, check and delete.
        /// </summary>
        string path, rootPath, paramPath, devicePath, inst, parts = null;
        UnmanagedControler.REG_ACCESS ra;
        UnmanagedControler.REG_ACCESS ra_status;
        UnmanagedControler.REG_ACCESS ra_other;

        /// <summary>
        /// Folder for generated .reg files and folder holding the template files, both taken from
        /// AppInfo.
        /// </summary>
        string regPath, filePath;

        void DriverRegAccessInit(string _inst, string _parts)
        {
            // service path
            try
            {
                rootPath = Settings.Default.InstallServiceRegPath;
                paramPath = Settings.Default.InstallServiceRegPathParameters;
                devicePath = Settings.Default.InstallServiceRegPathDevice;
                path = rootPath + "\\" + paramPath + "\\" + devicePath;

                inst = _inst;
                parts = _parts;

                ra = new UnmanagedControler.REG_ACCESS();
                // Backslashes in the instance id become '#' so the id forms one key name: an id
                // A\B\C becomes the subkey A#B#C under the Device path.
                ra.key = path + "\\" + (inst.Replace('\\', '#'));
                if (0 < parts.Length)
                {
                    ra.key += "\\" + parts;
                }
                ra.result = 0;
                ra.exHKY = 0;
                ra.exByte = 0;
                // 1024-byte buffer for binary entries; byte reads fill it and ByteToShort decodes
                // from it.
                ra.data = new byte[1024];

                ra_status = new UnmanagedControler.REG_ACCESS();
                // The STATUS subkey has its own record, so reading the driver status leaves ra's
                // entry name and results untouched.
                ra_status.key = ra.key + "\\STATUS";
                ra_status.result = 0;

                ra_other = new UnmanagedControler.REG_ACCESS();

                AppInfo ai = new AppInfo();
                regPath = ai.getRegPath;
                filePath = ai.getMfdPath;
            }
            catch
            {
                Trace.WriteLine("CATCH: DriverRegAccess::DriverRegAccessInit()");
            }
        }

        /// <summary>
        /// With a single argument there is no parts subkey, so all entries live directly under the
        /// instance key.
        /// </summary>
        public DriverRegAccess(string inst)
        {
            DriverRegAccessInit(inst, "");
        }
        public DriverRegAccess(string inst, string parts)
        {
            DriverRegAccessInit(inst, parts);
        }

        public UnmanagedControler.REG_ACCESS RA
        {
            get { return ra; }
        }
        public string Inst
        {
            get { return inst; }
        }
        public string Path
        {
            get { return path; }
        }

        /// <summary>
        /// Port values are stored with backslashes turned into '#' and converted back on read; a
        /// failed read returns an empty string.
        /// </summary>
        public string PortEntry
        {
            get
            {
                ra.entry = "Port";
                UnmanagedControler.exGetRegEntryStr(ref ra);
                // A null string from the native call is treated as empty before the character
                // swap.
                string str = ra.str ?? "";
                ra.str = str.Replace('#', '\\');
                if (0 != ra.result)
                {
                    return ""; // error
                }
                return ra.str;
            }
            set
            {
                ra.str = value.Replace('\\', '#');
                ra.entry = "Port";
                UnmanagedControler.exSetRegEntryStr(ref ra);
            }
        }
        /// <summary>
        /// exByte is set before every call because other properties share ra and change it; -1 is
        /// returned when the read fails.
        /// </summary>
        public int MoniIDEntry
        {
            get
            {
                ra.entry = "MonitorID";
                ra.exByte = 1;
                UnmanagedControler.exGetRegEntryVal(ref ra);
                if (0 != ra.result)
                {
                    return -1; // error
                }
                return ra.value;
            }
            set
            {
                ra.entry = "MonitorID";
                ra.exByte = 1;
                ra.value = value;
                UnmanagedControler.exSetRegEntryVal(ref ra);
            }
        }
        public string RegFileEntry
        {
            get
            {
                ra.entry = "RegFile";
                UnmanagedControler.exGetRegEntryStr(ref ra);
                if (0 != ra.result)
                {
                    return ""; // error
                }
                return ra.str;
            }
            set
            {
                ra.entry = "RegFile";
                ra.str = value;
                UnmanagedControler.exSetRegEntryStr(ref ra);
            }
        }
        /// <summary>
        /// Reads and writes the driver value in the STATUS subkey through ra_status; -1 means the
        /// read failed.
        /// </summary>
        public int StatusDriverEntry
        {
            get
            {
                ra_status.entry = "driver";
                UnmanagedControler.exGetRegEntryVal(ref ra_status);
                if (0 != ra_status.result)
                {
                    return -1; // error
                }
                return ra_status.value;
            }
            set
            {
                ra_status.entry = "driver";
                ra_status.value = value;
                UnmanagedControler.exSetRegEntryVal(ref ra_status);
            }
        }
        public int ControllerTypeEntry
        {
            get
            {
                ra.entry = "ControllerType";
                ra.exByte = 1;
                UnmanagedControler.exGetRegEntryVal(ref ra);
                if (0 != ra.result)
                {
                    return -1; // error
                }
                return ra.value;
            }
            set
            {
                ra.entry = "ControllerType";
                ra.exByte = 1;
                ra.value = value;
                UnmanagedControler.exSetRegEntryVal(ref ra);
            }
        }
        public int DeviceTypeEntry
        {
            get
            {
                ra.entry = "DeviceType";
                ra.exByte = 1;
                UnmanagedControler.exGetRegEntryVal(ref ra);
                if (0 != ra.result)
                {
                    return -1; // error
                }
                return ra.value;
            }
            set
            {
                ra.entry = "DeviceType";
                ra.exByte = 1;
                ra.value = value;
                UnmanagedControler.exSetRegEntryVal(ref ra);
            }
        }
        public int AdjustmentEntry
        {
            get
            {
                ra.entry = "Adjustment";
                ra.exByte = 1;
                UnmanagedControler.exGetRegEntryVal(ref ra);
                if (0 != ra.result)
                {
                    return -1; // error
                }
                return ra.value;
            }
            set
            {
                ra.entry = "Adjustment";
                ra.exByte = 1;
                ra.value = value;
                UnmanagedControler.exSetRegEntryVal(ref ra);
            }
        }

        /// <summary>
        /// Decodes little-endian pairs: the bytes 0x34, 0x12 give 0x1234. If _bdata holds fewer
        /// than 2 * _sSize bytes, the index exception is traced and the array comes back with the
        /// remaining elements still 0.
        /// </summary>
        public ushort[] ByteToShort(int _sSize, byte[] _bdata)
        {
            ushort[] sdata = new ushort[_sSize];
            try
            {
                int i = 0;
                int j = 0;
                for (; i < _sSize; i++, j++)
                {
                    sdata[i] = (ushort)_bdata[j]; j++;
                    sdata[i] += (ushort)(_bdata[j] << 8);
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: ByteToShort()");
            }
            return sdata;
        }
        /// <summary>
        /// Inverse of ByteToShort: each ushort is written low byte first, so 0x1234 becomes 0x34,
        /// 0x12. The result has 2 * _sSize bytes; if _sdata is null or shorter, the exception is
        /// traced and the missing bytes stay 0.
        /// </summary>
        public byte[] ShortToByte(int _sSize, ushort[] _sdata)
        {
            byte[] bdata = new byte[_sSize * 2];
            try
            {
                int i = 0;
                int j = 0;
                for (; i < _sSize; i++, j++)
                {
                    bdata[j] = (byte)(0xFF & (byte)_sdata[i]); j++;
                    bdata[j] = (byte)(0xFF & (byte)(_sdata[i] >> 8));
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: ShortToByte()");
            }
            return bdata;
        }
        /// <summary>
        /// Copies element by element into the caller's existing buffer, so ra.data keeps its
        /// 1024-byte length and bytes beyond 2 * _sSize keep their old values.
        /// </summary>
        public void ShortToByteCopy(int _sSize, ushort[] _sdata, ref byte[] _bdata)
        {
            try
            {
                byte[] bdata = ShortToByte(_sSize, _sdata);
                for (int i = 0; i < bdata.Length; i++)
                {
                    _bdata[i] = bdata[i];
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: ShortToByteCopy()");
            }
        }

        /// <summary>
        /// Turns a device interface symbolic name into an instance id. The prefix is checked, the
        /// fixed-length suffix is dropped without being compared, and '#' becomes a backslash. A
        /// name without the prefix is returned unchanged. Null input, empty input, or input no
        /// longer than the prefix gives an empty string.
        /// </summary>
        public string SymbolToInst(string _symbol)
        {
            if (null == _symbol)
            {
                return "";
            }
            if (0 >= _symbol.Length)
            {
                return "";
            }
            string inst = "";
            try
            {
                string head = @"\\?\";
                string tail = @"#{e6f07b5f-ee97-4a90-b076-33f57bf4eaa7}";
                // Counts the characters between prefix and suffix: a 60-character name gives 60 -
                // (4 + 39) = 17.
                int dataCnt = _symbol.Length - (head.Length + tail.Length);
                if (head.Length < _symbol.Length)
                {
                    if (Misc.CompareStringToUpper(head, _symbol.Substring(0, head.Length)))
                    {
                        if (0 < dataCnt)
                        {
                            inst = _symbol.Substring(head.Length, dataCnt).Replace('#', '\\');
                        }
                    }
                    else
                    {
                        inst = _symbol;
                    }
                }

            }
            catch
            {
                inst = "";
            }
            return inst;
        }

        /// <summary>
        /// Deletes the subkey keyName of the device key in ra.key. Returns -1 on failure.
        /// </summary>
        public int     DeleteRegKey(string keyName)
        {
            ra.str = keyName;
            UnmanagedControler.exDeleteRegKey(ref ra);
            if (0 != ra.result)
            {
                return -1; // error
            }
            return ra.value;
        }
        /// <summary>
        /// Deletes one named entry from the device key; returns -1 on failure, otherwise the value
        /// the native call leaves in ra.value.
        /// </summary>
        public int DeleteRegEntry(string entryName)
        {
            ra.entry = entryName;
            UnmanagedControler.exDeleteRegEntry(ref ra);
            if (0 != ra.result)
            {
                return -1; // error
            }
            return ra.value;
        }


        /// <summary>
        /// Creates the key chain one level at a time, from the service key down to the instance
        /// and, if set, the parts subkey. Each step runs only if the previous one reported success.
        /// The first step makes rootPath's parent by dropping a trailing
        /// services\MultiFunctionDriver and creates that service key under it. Returns false if any
        /// level fails.
        /// </summary>
        public bool CreateKey()
        {
            ra_other.str = "MultiFunctionDriver";
            ra_other.key = rootPath.Replace(@"services\" + ra_other.str, @"services");
            ra_other.result = 0;
            UnmanagedControler.exCreateRegKey(ref ra_other);
            if (0 == ra_other.result)
            {
                ra_other.key = rootPath;
                ra_other.str = paramPath;
                ra_other.result = 0;
                UnmanagedControler.exCreateRegKey(ref ra_other);
            }
            if (0 == ra_other.result)
            {
                ra_other.key = rootPath + "\\" + paramPath;
                ra_other.str = devicePath;
                ra_other.result = 0;
                UnmanagedControler.exCreateRegKey(ref ra_other);
            }
            if (0 == ra_other.result)
            {
                ra_other.key = rootPath + "\\" + paramPath + "\\" + devicePath;
                ra_other.str = inst.Replace('\\', '#');
                ra_other.result = 0;
                UnmanagedControler.exCreateRegKey(ref ra_other);
            }
            if (0 == ra_other.result)
            {
                if (0 < parts.Length)
                {
                    ra_other.key = rootPath + "\\" + paramPath + "\\" + devicePath + "\\" + inst.Replace('\\', '#');
                    ra_other.str = parts;
                    ra_other.result = 0;
                    UnmanagedControler.exCreateRegKey(ref ra_other);
                }
            }

            if (0 != ra_other.result)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// With UninstallDeleteRegKey set, the instance key under the Device path is deleted, and a
        /// failure returns false. Otherwise the key stays, and only a non-empty Port and a positive
        /// MonitorID are reset; all other entries are left in place.
        /// </summary>
        public bool DeleteKey()
        {
            if (Settings.Default.UninstallDeleteRegKey)
            {
                ra_other.key = rootPath + "\\" + paramPath + "\\" + devicePath;
                ra_other.str = inst.Replace('\\', '#');
                ra_other.result = 0;
                UnmanagedControler.exDeleteRegKey(ref ra_other);
                if (0 != ra_other.result)
                {
                    return false;
                }
            }
            else
            {
                // entry data only clear
                if (0 < PortEntry.Length)
                {
                    PortEntry = "";
                }
                // MoniIDEntry gives -1 when the read fails, so this test also skips a missing
                // entry.
                if (0 < MoniIDEntry)
                {
                    MoniIDEntry = 0;
                }
            }
            return true;
        }
        /// <summary>
        /// Rebuilds the same path as ra.key and asks the native routine whether it exists; any
        /// non-zero result counts as missing.
        /// </summary>
        public bool CheckKey()
        {
            ra_other.key = path + "\\" + (inst.Replace('\\', '#'));
            if (0 < parts.Length)
            {
                ra_other.key += "\\" + parts;
            }
            ra_other.result = 0;
            UnmanagedControler.exCheckRegKey(ref ra_other);
            if (0 != ra_other.result)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// True when the trimmed line starts with chk, compared through Misc.CompareStringToUpper;
        /// blank lines and lines shorter than chk give false.
        /// </summary>
        bool RegEntryCheck(string strLine, string chk)
        {
            if (0 >= strLine.Length) { return false; }
            string tmp = strLine.Trim();
            if (0 >= tmp.Length) { return false; }
            if (tmp.Length < chk.Length) { return false; }

            if (Misc.CompareStringToUpper(chk, tmp.Substring(0, chk.Length)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Matches .reg value lines by the prefix of their quoted name, so a line whose name only
        /// starts with Port, MonitorID or RegFile also matches.
        /// </summary>
        bool RegEntryTargetCheck(string strLine)
        {
            if (RegEntryCheck(strLine, "\"Port")) return true;
            if (RegEntryCheck(strLine, "\"MonitorID")) return true;
            if (RegEntryCheck(strLine, "\"RegFile")) return true;
            return false;
        }

        /// <summary>
        /// Line callback for FileLineCopy. Entry lines for Port, MonitorID and RegFile come back as
        /// an empty string. Key header lines have \Default swapped for the instance key name passed
        /// in ob, which must be a string or the cast throws.
        /// </summary>
        public string RegDataEntryFileCreateCB(string strLine, object ob)
        {
            if (RegEntryTargetCheck(strLine))
            {
                return "";
            }
            if (RegEntryCheck(strLine, "[HKEY_"))   // LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\MultiFunctionDriver\Parameters\Device\Default][Default]
            {
                return strLine.Replace(@"\Default", @"\" + (string)ob);
            }
            return strLine;
        }
        /// <summary>
        /// Builds a .reg file from the template target_fname in filePath, writes it to regPath
        /// under the same base name, then runs reg import on it in the way RegFileChangeMode
        /// selects.
        /// </summary>
        bool RegFileCreate(string target_fname, string instID, FileLineCopy.FileLineCopyCB cb)
        {
            FileIO srcFile = new FileIO(filePath + "\\" + target_fname);
            FileIO tarFile = new FileIO(regPath + "\\" + srcFile.getNameBody + ".reg");
            // Any existing output file is removed first; if that fails, nothing is written and the
            // result is false.
            FileDelete fd = new FileDelete(tarFile.getFullName);
            if (!fd.getResult)
            {
                return false;   // 失敗
            }
            // Ids coming from EntryRegFile are already in '#' form, so for them this Replace
            // changes nothing.
            string id = instID.Replace('\\', '#');

            FileLineCopy flc = new FileLineCopy(srcFile.getFullName, tarFile.getFullName, cb, id);

            // Quoted so that a path with spaces reaches reg as one argument.
            string fname = "\"" + tarFile.getFullName + "\"";

            // registry change mode
            int regFileChangeMode = Settings.Default.RegFileChangeMode;
            // A mode outside the three cases skips the import; the return value depends only on
            // the deletion step above.
            switch (regFileChangeMode)
            {
                case (int)EMethod_RegFileChangeMode.SystemDrive:
                    {
                        // thread from wait
                        NewProcess np = new NewProcess("reg", "import " + fname, true, null, null, null);
                    }
                    break;

                case (int)EMethod_RegFileChangeMode.SystemDriveWaitUser:
                    {
                        // thread sleep wait
                        NewProcess np = new NewProcess("reg", "import " + fname, true, null, null, null);
                        // Adds a fixed pause of RegFileChangeWait milliseconds after starting the
                        // import.
                        Thread.Sleep(Settings.Default.RegFileChangeWait);
                    }
                    break;

                case (int)EMethod_RegFileChangeMode.BatchCommand:
                    {
                        string fname2 = tarFile.getFullName + ".bat";
                        // cmd bat return wait
                        NewProcess np = new NewProcess("reg", "import " + fname, true, fname2, fname, tarFile.getFullName);
                        // Removes the batch file named in the previous call once NewProcess
                        // returns.
                        FileDelete fd2 = new FileDelete(fname2);
                    }
                    break;
            }
            return true;
        }
        
        /// <summary>
        /// Imports the template regFile with its Default key names pointing at this instance.
        /// </summary>
        public bool EntryRegFile(string regFile)
        {
            return RegFileCreate(regFile, inst.Replace('\\', '#'), RegDataEntryFileCreateCB);
        }
    }
}
