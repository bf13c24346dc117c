/*
 * Splits a file path into its name, extension and the name without extension, and records whether
 * the file exists. All work happens once in the constructor, and the results are exposed through
 * read-only get* properties.
 */
using System.IO;

namespace MultiMonitorControler.FileControler
{
    class FileIO
    {
        bool bResult;
        string strFullName;
        string strName;
        string strNameBody;
        string strExtention;
        bool bExists;

        /// <summary>
        /// Private setters used only by the constructor.
        /// </summary>
        bool setResult  { set { bResult = value; } }
        string setFullName { set { strFullName  = value; } }
        string setName { set { strName  = value; } }
        string setNameBody { set { strNameBody  = value; } }
        string setExtention { set { strExtention = value; } }
        bool setExists { set { bExists = value; } }

        //プロパティ
        public bool     getResult    { get { return bResult; } }
        public string   getFullName  { get { return strFullName; } }
        public string   getName      { get { return strName; } }
        public string   getNameBody  { get { return strNameBody; } }
        public string   getExtention { get { return strExtention; } }
        public bool     getExists    { get { return bExists; } }

        public FileIO(string fname)
        {
            setFullName = fname;
            try
            {
                FileInfo fi = new FileInfo(getFullName);
                setName = fi.Name;
                setExtention = fi.Extension;
                setExists = fi.Exists;
                // Example: "report.txt" gives the extension ".txt" and the body "report".
                // getResult becomes true only if every step succeeds. After an exception,
                // getFullName still holds the given path, but the remaining values keep their
                // defaults.
                setNameBody = getName.Substring(0, getName.Length - getExtention.Length);
                setResult   = true;
            }
            catch
            {
                //処理中止
            }
        }
    }
}
