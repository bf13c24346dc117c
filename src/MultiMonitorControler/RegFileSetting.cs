/*
 * Builds a .reg file from a template data file and imports it with the reg command. RegFileCreate
 * deletes any earlier .reg of the same name. It then hands FileLineCopy the template, the output
 * path, a per-line callback and the device instance ID with backslashes turned into '#'. Finally
 * it runs the import in the mode chosen by the RegFileChangeMode setting. Both callbacks drop
 * Port, MonitorID and RegFile value lines and put the ID in place of \Default in key paths; the
 * clear callback also turns every other value line into a deletion.
 */
using System;

using MultiMonitorControler.FileControler;
using System.Windows.Forms;
using System.Diagnostics;

namespace MultiMonitorControler
{
    /// <summary>
    /// How a .reg file is imported (setting RegFileChangeMode).
    /// </summary>
    enum EMethod_RegFileChangeMode { SystemDrive = 0, SystemDriveWaitUser = 1, BatchCommand = 2 }

    class RegFileSetting
    {
        private string filePath;
        private string regPath;

        public RegFileSetting(string filePath, string regPath)
        {
            this.filePath = filePath;
            this.regPath = regPath;
        }

        public bool Entry(string target_fname, string instID)
        {
            Trace.WriteLine("TRACE: RegFileSetting::Entry");
            return (RegFileCreate(target_fname, instID, RegDataEntryFileCreateCB));
        }

        public bool Clear(string target_fname, string instID)
        {
            Trace.WriteLine("TRACE: RegFileSetting::Clear");
            return (RegFileCreate(target_fname, instID, RegDataClearFileCreateCB));
        }

        public bool ClearAndEntry(string old_fname, string new_fname, string instID)
        {
            return (false);
        }

        /// <summary>
        /// Returns false only when the old .reg cannot be removed; otherwise it returns true,
        /// whatever the import does.
        /// </summary>
        private bool RegFileCreate(string target_fname, string instID, FileLineCopy.FileLineCopyCB cb)
        {
            FileIO entryDataFile = new FileIO(filePath + "\\" + target_fname);
            FileIO entryRegFile = new FileIO(regPath + "\\" + entryDataFile.getNameBody + ".reg");
            FileDelete deleteRegFile = new FileDelete(entryRegFile.getFullName);

            if (deleteRegFile.getResult == false)
            {
                return (false);
            }

            string id;
            // Example: instance ROOT\X\0 becomes ROOT#X#0, which the callbacks, after casting ob
            // to string, put in place of \Default in every key line.
            id = instID.Replace('\\', '#');
            FileLineCopy rfcr = new FileLineCopy(entryDataFile.getFullName, entryRegFile.getFullName, cb, id);

            string argString;
            // The path is quoted so that a path with spaces stays a single argument.
            argString = "\"" + entryRegFile.getFullName + "\"";

            int executeMode;
            executeMode = Properties.Settings.Default.RegFileChangeMode;
            // A mode value outside the enum runs no import but still returns true.
            switch (executeMode) {
            case (int)EMethod_RegFileChangeMode.SystemDrive:
                ProcessControler.NewProcess reg1 = new ProcessControler.NewProcess("reg", "import " + argString, true, null, null, null);
                break;
            case (int)EMethod_RegFileChangeMode.SystemDriveWaitUser:
                ProcessControler.NewProcess reg2 = new ProcessControler.NewProcess("reg", "import " + argString, true, null, null, null);
                // In this mode the code sleeps for RegFileChangeWait milliseconds after the
                // import.
                System.Threading.Thread.Sleep(Properties.Settings.Default.RegFileChangeWait);
                break;
            // ※under reg file direcotry call.
            case (int)EMethod_RegFileChangeMode.BatchCommand:
                string batName;
                batName = (entryRegFile.getFullName + ".bat");
                ProcessControler.NewProcess bat = new ProcessControler.NewProcess("reg", "import " + argString, true, batName, argString, entryRegFile.getFullName);
                // The batch file named after the .reg path is deleted after the process call.
                FileDelete bf = new FileDelete(batName);
                break;
            }

            return (true);
        }

        /// <summary>
        /// Trims the line, then compares chk with the prefix of the same length. Example: a line "
        /// \"PortName\"=1" matches "\"Port", while a blank or shorter line never matches.
        /// </summary>
        private bool RegEntryCheck(string strLine, string chk)
        {
            if (0 >= strLine.Length) return (false);

            string sx;
            sx = strLine.Trim();
            if (0 >= sx.Length) return (false);
            if (sx.Length < chk.Length) return (false);

            if (true == Misc.CompareStringToUpper(chk, sx.Substring(0, chk.Length))) return (true);

            return (false);
        }

        private bool RegEntryTargetCheck(string strLine)
        {
            if (true == RegEntryCheck(strLine, "\"Port")) return (true);
            if (true == RegEntryCheck(strLine, "\"MonitorID")) return (true);
            if (true == RegEntryCheck(strLine, "\"RegFile")) return (true);

            return (false);
        }

        /// <summary>
        /// Target value lines become empty, and key lines get the ID. Other value lines become
        /// name=-, which a .reg import treats as deleting that value: "\"Speed\"=dword:00000001"
        /// becomes "\"Speed\"=-".
        /// </summary>
        public string RegDataClearFileCreateCB(string strLine, object ob)
        {
            if (true == RegEntryTargetCheck(strLine))
            {
                return ("");
            }

            if (true == RegEntryCheck(strLine, "[HKEY_"))
            {
                return (strLine.Replace("\\Default", "\\" + (string)ob));
            }

            if (true == RegEntryCheck(strLine, "\""))
            {
                int p;
                p = strLine.IndexOf("=");
                // The check above means the trimmed line starts with a quote, so any '=' lies past
                // index 0 and p is positive whenever one exists.
                if (0 < p)
                {
                    return (strLine.Substring(0, p + 1) + "-");
                }
            }

            return (strLine);
        }

        /// <summary>
        /// Works like the clear callback but without the deletion rewrite, so other value lines
        /// pass through unchanged.
        /// </summary>
        public string RegDataEntryFileCreateCB(string strLine, object ob)
        {
            if (true == RegEntryTargetCheck(strLine))
            {
                return ("");
            }

            if (true == RegEntryCheck(strLine, "[HKEY_"))
            {
                return (strLine.Replace("\\Default", "\\" + (string)ob));
            }

            return (strLine);
        }
    }
}
