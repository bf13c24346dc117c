/*
 * Extends the device registry access with the entries of one parts subkey: inversion flags,
 * rotation, correction and ideal tables, monitor mapping and monitor symbol. Constructing it with
 * a parts name creates that subkey if it is missing. It then takes the base record as lra, whose
 * key includes the parts name, for every property here. Array entries are stored as little-endian
 * bytes and converted with the base class helpers. FindPartsType scans the numbered Parts entries
 * for a type code.
 */
using MultiMonitorControler.Unmanaged;
using System.Diagnostics;

namespace MultiMonitorControler.RegstryAccess
{
    class DriverRegAccessParts : DriverRegAccess
    {
        /// <summary>
        /// The type byte of a Parts### entry: a touch part with a monitor, or a raw-input (mouse)
        /// part.
        /// </summary>
        public enum Key_TypeEnum { MonitorEntry = 1, TouchEntry = 4 }

        /// <summary>
        /// Access record for the parts key; every property call overwrites its fields.
        /// </summary>
        UnmanagedControler.REG_ACCESS lra;
        string PartsKey { get; set; }

        public DriverRegAccessParts(string inst) :
            this(inst, "")
        {
        }

        public DriverRegAccessParts(string inst, string parts) :
            base (inst, parts)
        {
            PartsKey = parts;
            // With an empty parts name there is no subkey to create, and lra targets the instance
            // key itself.
            if (0 < parts.Length)
            {
                if (!CheckKey())
                {
                    CreateKey();
                }
            }
            // Taken after CreateKey, which works on ra_other, so lra starts from ra's key path and
            // settings.
            lra = RA;
        }

        public int InvertedXEntry
        {
            get
            {
                lra.entry = "InvertedX";
                lra.exByte = 1;
                UnmanagedControler.exGetRegEntryVal(ref lra);
                if (0 != lra.result)
                {
                    return -1; // error
                }
                return lra.value;
            }
            set
            {
                lra.entry = "InvertedX";
                lra.exByte = 1;
                lra.value = value;
                UnmanagedControler.exSetRegEntryVal(ref lra);
            }
        }
        public int InvertedYEntry
        {
            get
            {
                lra.entry = "InvertedY";
                lra.exByte = 1;
                UnmanagedControler.exGetRegEntryVal(ref lra);
                if (0 != lra.result)
                {
                    return -1; // error
                }
                return lra.value;

            }
            set
            {
                lra.entry = "InvertedY";
                lra.exByte = 1;
                lra.value = value;
                UnmanagedControler.exSetRegEntryVal(ref lra);
            }
        }
        /// <summary>
        /// Rotation uses exByte 2, where the flag entries use 1.
        /// </summary>
        public int RotationEntry
        {
            get
            {
                lra.entry = "Rotation";
                lra.exByte = 2;
                UnmanagedControler.exGetRegEntryVal(ref lra);
                if (0 != lra.result)
                {
                    return -1; // error
                }
                return lra.value;
            }
            set
            {
                lra.entry = "Rotation";
                lra.exByte = 2;
                lra.value = value;
                UnmanagedControler.exSetRegEntryVal(ref lra);

            }
        }

        /// <summary>
        /// True if at least one element is non-zero; null or all zeros give false, so a missing
        /// entry and a zero-filled one look the same.
        /// </summary>
        public bool ushortArrEntryCheck(ushort[] _ushortArr)
        {
            bool ret = false;
            if (null != _ushortArr)
            {
                foreach (ushort us in _ushortArr)
                {
                    if (0 != us)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }
        public bool CorrectionEntryCheck()
        {
            return ushortArrEntryCheck(CorrectionEntry);
        }
        public bool IdealEntryCheck()
        {
            return ushortArrEntryCheck(IdealEntry);
        }

        /// <summary>
        /// Eight ushorts stored as 16 bytes, and a failed read returns null. A write first copies
        /// value into lra.data; a null or short value writes zeros for the missing slots.
        /// </summary>
        public ushort[] CorrectionEntry
        {
            get
            {
                lra.entry = "Correction";
                lra.exByte = 16;
                UnmanagedControler.exGetRegEntryByte(ref lra);
                if (0 != lra.result)
                {
                    return null; // error
                }
                return ByteToShort(8, lra.data);
            }
            set
            {
                lra.entry = "Correction";
                lra.exByte = 16;
                ShortToByteCopy(8, value, ref lra.data);
                UnmanagedControler.exSetRegEntryByte(ref lra);
            }
        }
        public ushort[] CorrectionOriginalEntry
        {
            get
            {
                lra.entry = "CorrectionOriginal";
                lra.exByte = 16;
                UnmanagedControler.exGetRegEntryByte(ref lra);
                if (0 != lra.result)
                {
                    return null; // error
                }
                return ByteToShort(8, lra.data);
            }
            set
            {
                lra.entry = "CorrectionOriginal";
                lra.exByte = 16;
                ShortToByteCopy(8, value, ref lra.data);
                UnmanagedControler.exSetRegEntryByte(ref lra);
            }
        }
        public ushort[] IdealEntry
        {
            get
            {
                lra.entry = "Ideal";
                lra.exByte = 16;
                UnmanagedControler.exGetRegEntryByte(ref lra);
                if (0 != lra.result)
                {
                    return null; // error
                }
                return ByteToShort(8, lra.data);
            }
            set
            {
                lra.entry = "Ideal";
                lra.exByte = 16;
                ShortToByteCopy(8, value, ref lra.data);
                UnmanagedControler.exSetRegEntryByte(ref lra);
            }
        }
        /// <summary>
        /// True only when the stored mapping exists and its first four values equal _now's. A
        /// missing entry, any difference, or a _now with fewer than four elements (caught as an
        /// exception) gives false.
        /// </summary>
        public bool MonitorMappingCompare(ushort[] _now)
        {
            bool ret = true;
            try
            {
                ushort[] saved = MonitorMappingEntry;
                if(null == saved)
                {
                    ret = false;
                    return ret;
                }
                for (int i = 0; i < 4; i++)
                {
                    if (_now[i] != saved[i])
                    {
                        ret = false;
                        break;
                    }
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Four ushorts held in 8 bytes.
        /// </summary>
        public ushort[] MonitorMappingEntry
        {
            get
            {
                lra.entry = "MonitorMapping";
                lra.exByte = 8;
                UnmanagedControler.exGetRegEntryByte(ref lra);
                if (0 != lra.result)
                {
                    return null; // error
                }
                return ByteToShort(4, lra.data);
            }
            set
            {
                lra.entry = "MonitorMapping";
                lra.exByte = 8;
                ShortToByteCopy(4, value, ref lra.data);
                UnmanagedControler.exSetRegEntryByte(ref lra);
            }
        }

        /// <summary>
        /// String entry; an empty string is returned when the read fails.
        /// </summary>
        public string MonitorSymbolEntry
        {
            get
            {
                lra.entry = "MonitorSymbol";
                UnmanagedControler.exGetRegEntryStr(ref lra);
                if (0 != lra.result)
                {
                    return ""; // error
                }
                return lra.str;
            }
            set
            {
                lra.entry = "MonitorSymbol";
                lra.str = value;
                UnmanagedControler.exSetRegEntryStr(ref lra);
            }
        }


        /// <summary>
        /// Reads Parts001, Parts002 and so on as 17-byte entries of the key in RA. Returns the
        /// first listed type code that equals byte 16 of an entry, or 0 if none matches. The scan
        /// stops at the first entry that cannot be read, so a gap in the numbering hides all later
        /// parts.
        /// </summary>
        public int FindPartsType(int[] _partsTypes)
        {
            int ret = 0;
            int no = 1;
            UnmanagedControler.REG_ACCESS ra = RA;
            do
            {
                // PadLeft gives three digits, so no 7 reads Parts007; the loop ends after
                // Parts999.
                ra.entry = "Parts" + (no.ToString()).PadLeft(3, '0');
                ra.exByte = 17;
                UnmanagedControler.exGetRegEntryByte(ref ra);
                if (0 != ra.result)
                {
                    break;
                }
            Trace.WriteLine("TRACE: DriverRegAccessParts::FindPartsType() " + Inst + " " + ra.entry + " data[16]=" + ra.data[16].ToString("X2"));
                for (int i = 0; i < _partsTypes.Length; i++)
                {
                    // With Parts001 holding type 1 and Parts002 type 4, a search for {4} skips
                    // Parts001 and returns 4 from Parts002.
                    if (ra.data[16] == _partsTypes[i])
                    {
                        ret = _partsTypes[i];
                        break;
                    }
                }
                if (0 < ret)
                {
                    break;
                }
                no++;
            } while (!(999 < no));

            return ret;
        }
    }
}
