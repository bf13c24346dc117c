/*
 * Wraps a Win32 device path opened for writing through Kernel32 P/Invoke and sends fixed 64-byte
 * reports to it. The caller gives the path to the constructor, calls Open, assigns writeData,
 * calls Write and finally Close. state is 1 only between a successful Open and the next Close, and
 * Read and Write refuse to run otherwise. Write always pads the payload with zeros to
 * READ_WRITE_BUFFER_SIZE bytes. Open, Close and Write catch exceptions, log them through Trace and
 * return false instead.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Calibration.DriverCommunication
{
    // ドキュメント
    // http://msdn.microsoft.com/ja-jp/library/system.runtime.interopservices.dllimportattribute.aspx

    public class DriverReadWrite
    {
        /// <summary>
        /// Fixed transfer length: the writeData setter always allocates this many chars and Write
        /// always sends this many bytes, whatever the payload length. maxSize exposes the value to
        /// callers.
        /// </summary>
        private const Int32 READ_WRITE_BUFFER_SIZE = 64;

        /// <summary>
        /// Backing store for writeData. It is null until the setter first runs, and afterwards it
        /// is always READ_WRITE_BUFFER_SIZE long.
        /// </summary>
        private char[] cWriteData;

        /// <summary>
        /// Win32 handle returned by CreateFile. It is zero until Open runs, and Close does not
        /// reset it.
        /// </summary>
        private IntPtr handle;

        /// <summary>
        /// CharSet.Auto together with LPTStr marshals the path as UTF-16 and binds the wide
        /// CreateFile entry point on NT-based Windows.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr CreateFile(
            [MarshalAs(UnmanagedType.LPTStr)]string lpFileName,
            DesiredAccess dwDesiredAccess,
            ShareMode dwShareMode,
            IntPtr lpSecurityAttributes,
            CreationDisposition dwCreationDisposition,
            FlagsAndAttributes dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        /// <summary>
        /// CloseHandle returns a Win32 BOOL. It is declared as IntPtr here, so Close treats any
        /// non-zero value as success.
        /// </summary>
        [DllImport("Kernel32.DLL", CharSet = CharSet.Auto)]
        private static extern IntPtr CloseHandle(
            IntPtr hObject);

        /// <summary>
        /// WriteFile's BOOL result is also typed IntPtr. Write judges success from the byte count
        /// returned in lpNumberOfBytesWritten, and it passes a zero lpOverlapped, which makes the
        /// write synchronous.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr WriteFile(
            IntPtr hFile,
            Byte[] lpBuffer,
            Int32 nNumberOfBytesToWrite,
            ref Int32 lpNumberOfBytesWritten,
            IntPtr lpOverlapped);

        /// <summary>
        /// Values mirror the Win32 creation-disposition constants. Open uses only OPEN_EXISTING, so
        /// it never creates anything at name.
        /// </summary>
        private enum CreationDisposition : uint { // dwCreationDisposition
            CREATE_NEW = 1,
            CREATE_ALWAYS = 2,
            OPEN_EXISTING = 3,
            OPEN_ALWAYS = 4,
            TRUNCATE_EXISTING = 5
        };

        /// <summary>
        /// Generic access rights as Win32 bit flags. GENERIC_R_W ORs the read and write bits, but
        /// Open requests write access only.
        /// </summary>
        private enum DesiredAccess : uint {   // dwDesiredAccess
            GENERIC_READ = 0x80000000,
            GENERIC_WRITE = 0x40000000,
            GENERIC_EXECUTE = 0x20000000,
            GENERIC_R_W = GENERIC_READ | GENERIC_WRITE
        };

        /// <summary>
        /// Win32 file attribute flags. FILE_ATTRIBUTE_NONE (0) passes no attributes, and that is
        /// what Open uses.
        /// </summary>
        private enum FlagsAndAttributes : uint { // dwFlagsAndAttributes
            FILE_ATTRIBUTE_ARCHIVE = 0x00000020,
            FILE_ATTRIBUTE_ENCRYPTED = 0x00004000,
            FILE_ATTRIBUTE_HIDDEN = 0x00000002,
            FILE_ATTRIBUTE_NORMAL = 0x00000080,
            FILE_ATTRIBUTE_NOT_CONTENT_INDEXED = 0x00002000,
            FILE_ATTRIBUTE_OFFLINE = 0x00001000,
            FILE_ATTRIBUTE_READONLY = 0x00000001,
            FILE_ATTRIBUTE_SYSTEM = 0x00000004,
            FILE_ATTRIBUTE_TEMPORARY = 0x00000100,
            FILE_ATTRIBUTE_NONE = 0x00000000
        };

        /// <summary>
        /// Win32 sharing flags. Open passes FILE_SHARE_NONE, so other opens of the same path fail
        /// while this handle is held.
        /// </summary>
        private enum ShareMode : uint {   // dwShareMode
            FILE_SHARE_READ = 0x00000001,
            FILE_SHARE_WRITE = 0x00000002,
            FILE_SHARE_DELETE = 0x00000004,
            FILE_SHARE_NONE = 0x00000000
        };


        /// <summary>
        /// Only records the path; nothing is opened until Open. readData and cWriteData stay null
        /// here, so calling Write before any writeData assignment hits a caught exception and
        /// returns false.
        /// </summary>
        public DriverReadWrite(string _name)
        {
            state = 0;
            name = _name;
            readSize = 0;
            writeSize = 0;
        }

        /// <summary>
        /// 0 means closed and 1 means opened by Open. Read and Write check for exactly 1.
        /// </summary>
        public Int32 state
        {
            get;
            set;
        }

        public String name
        {
            get;
            set;
        }

        public Int32 readSize
        {
            get;
            set;
        }

        public char[] readData
        {
            get;
            set;
        }

        public Int32 writeSize
        {
            get;
            set;
        }

        /// <summary>
        /// The setter copies value into a fresh zero-filled 64-char buffer, so shorter payloads end
        /// up zero padded. value must hold at most READ_WRITE_BUFFER_SIZE chars: a longer array
        /// throws IndexOutOfRangeException at index 64 and leaves the partly filled new buffer in
        /// place.
        /// </summary>
        public char[] writeData
        {
            get
            {
                return cWriteData;
            }

            set
            {
                String sTraceString = "";
                Int32 size = value.Length;
                cWriteData = new char[READ_WRITE_BUFFER_SIZE];
                for (Int32 i = 0 ; i < size ; i++)
                {
                    cWriteData[i] = value[i];
                    // Each char is logged as at least two hex digits, for example 'A' gives " 41".
                    // Chars above 0xFF print more digits.
                    sTraceString += " " + ((int)cWriteData[i]).ToString("X2");
                }
                Trace.WriteLine(@"TRACE: DriverReadWrite::writeData::set " + sTraceString);
            }
        }

        public Int32 maxSize
        {
            get
            {
                return READ_WRITE_BUFFER_SIZE;
            }
        }

        /// <summary>
        /// Returns true and sets state to 1 only when CreateFile returns something other than
        /// INVALID_HANDLE_VALUE (-1). On failure state is left unchanged, and handle keeps the
        /// value that failed.
        /// </summary>
        public unsafe bool Open()
        {
            bool ret = false;

            Trace.WriteLine(@"TRACE: DriverReadWrite::Open()");

            //DWORD dwDesiredAccess,
            DesiredAccess desiredAccess = DesiredAccess.GENERIC_WRITE;
            //DWORD dwShareMode,
            ShareMode shareMode = ShareMode.FILE_SHARE_NONE;
            //LPSECURITY_ATTRIBUTES lpSecurityAttributes,,,
            //DWORD dwCreationDisposition,
            CreationDisposition creationDisposition = CreationDisposition.OPEN_EXISTING;
            //DWORD dwFlagsAndAttributes,
            FlagsAndAttributes flagsAndAttributes = FlagsAndAttributes.FILE_ATTRIBUTE_NONE;
            //HANDLE hTemplateFile

            try
            {
                handle = CreateFile(
                    name,
                    desiredAccess,
                    shareMode,
                    (IntPtr)null,
                    creationDisposition,
                    flagsAndAttributes,
                    (IntPtr)null);

                if (-1 != (int)handle)
                {
                    state = 1;
                    ret = true;
                }
                Trace.WriteLine(@"TRACE: DriverReadWrite::Open()=" + ret.ToString() + " fname=" + name);
            }
            catch
            {
                Trace.WriteLine(@"CATCH: DriverReadWrite::Open()");
            }
            return ret;
        }

        /// <summary>
        /// state drops to 0 before CloseHandle runs, so Read and Write refuse afterwards even if
        /// closing fails. The return value reflects CloseHandle's result only.
        /// </summary>
        public bool Close()
        {
            bool ret = false;

            Trace.WriteLine(@"TRACE: DriverReadWrite::Close()");

            state = 0;
            try
            {
                ret = (IntPtr.Zero != CloseHandle(handle));
            }
            catch
            {
                ret = false;
                Trace.WriteLine(@"CATCH: DriverReadWrite::Close()");
            }
            return ret;
        }

        public bool Read()
        {
            if (1 != state)
            {
                Trace.WriteLine(@"TRACE: DriverReadWrite::Read() Internal Error");
                return false;
            }
            Trace.WriteLine(@"TRACE: DriverReadWrite::Read()");

            bool ret = false;

            return ret;
        }

        public bool Write()
        {
            Trace.WriteLine(@"TRACE: DriverReadWrite::Write() ################################## in");
            if (1 != state)
            {
                Trace.WriteLine(@"TRACE: DriverReadWrite::Write() Internal Error");
                return false;
            }
            Trace.WriteLine(@"TRACE: DriverReadWrite::Write()");

            bool ret = false;
            try
            {
                IntPtr dwRet;
                // cnt is always the full buffer size, so the device receives 64 bytes regardless
                // of how much data was assigned.
                Int32 cnt = READ_WRITE_BUFFER_SIZE;
                Byte[] writeBuffer = new Byte[cnt];
                Int32 WritecntRet = 0;
                String sTraceString = "";
                for ( Int32 i = 0 ; i < cnt ; i++ )
                {
                    if (i < cWriteData.Length)
                    {
                        // In the default unchecked context the (byte) cast keeps only the low 8
                        // bits of each char, so U+0141 is sent as 0x41.
                        writeBuffer[i] = (byte)cWriteData[i];
                    }
                    else
                    {
                        writeBuffer[i] = 0;
                    }
                    sTraceString += " " + ((int)writeBuffer[i]).ToString("X2");
                }

                Trace.WriteLine(@"TRACE: DriverReadWrite::Write() size=0x" + cnt.ToString("X2") + @" data=" + sTraceString);

                dwRet = WriteFile(
                    handle,
                    writeBuffer,
                    cnt,
                    ref WritecntRet, 
                    (IntPtr)0);

                // A short write is only traced and stored in writeSize, and ret still becomes
                // true. Callers must compare writeSize with maxSize to detect a short write. A
                // full write leaves writeSize untouched.
                if (cnt != WritecntRet)
                {
                    Int32 ErrNum = MultiMonitorControler.Unmanaged.UnmanagedControler.exDevMgrWin32LastErrGet();
                    Trace.WriteLine(@"TRACE: DriverReadWrite::Write() ret=" + dwRet 
                        + " req size=" + cnt
                        + " write size=" + WritecntRet
                        + " err=" + ErrNum
                        + " hex:0x" + ErrNum.ToString("X8"));
                    writeSize = WritecntRet;
                }
                else
                {
                    Trace.WriteLine(@"TRACE: DriverReadWrite::Write() size OK");
                }


                ret = true;

            }
            catch
            {
                ret = false;
                Trace.WriteLine(@"CATCH: DriverReadWrite::Write()");
            }
            Trace.WriteLine(@"TRACE: DriverReadWrite::Write() ################################## out");
            return ret;
        }
    }
}
