/*
 * Tries to delete one file and records through getResult whether it is gone. A missing file counts
 * as success. A read-only file is left in place but also reported as success, with getReadOnly
 * set.
 */
using System.IO;

namespace MultiMonitorControler.FileControler
{
    class FileDelete
    {
        private bool bResult;
        private bool bReadOnly;

        private bool setResult { set { bResult = value; } }
        private bool setReadOnly { set { bReadOnly = value; } }

        public bool getResult { get { return (bResult); } }
        public bool getReadOnly { get { return (bReadOnly); } }

        public FileDelete(string fname)
        {
            if (File.Exists(fname) == false)
            {
                setResult = true;
                return;
            }

            // A failure reading the attributes is ignored, and the delete is still tried.
            try
            {
                FileAttributes fa = File.GetAttributes(fname);
                if ((int)(fa & FileAttributes.ReadOnly) != 0)
                {
                    setReadOnly = true;
                    setResult = true;
                    return;
                }
            }
            catch
            {
            }

            try
            {
                File.Delete(fname);
                // Success is judged by re-testing existence, and an exception from Delete leaves
                // getResult false.
                if (File.Exists(fname) == false)
                {
                    setResult = true;
                    return;
                }
            }
            catch
            {
            }

            return;
        }
    }
}
