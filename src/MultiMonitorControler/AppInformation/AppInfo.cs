using System;
using System.IO;
using System.Windows.Forms;
using MultiMonitorControler.Properties;

namespace MultiMonitorControler.AppInformation
{
    /// <summary>
    /// The program's folders: each Project*Path setting taken relative to the exe's folder,
    /// without a trailing separator.
    /// </summary>
    class AppInfo
    {
        private static string AppPath(string name)
        {
            return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), name);
        }

        public string getMfdPath { get { return AppPath(Settings.Default.ProjectMfdPath); } }

        /// <summary>
        /// The folder of the generated .reg files, created where it is missing.
        /// </summary>
        public string getRegPath { get { return Directory.CreateDirectory(AppPath(Settings.Default.ProjectRegPath)).FullName; } }

        public string getDriverPath { get { return AppPath(Settings.Default.ProjectDriverPath); } }

        /// <summary>
        /// TPMaintenanceProgramPath when it is set, else the maintenance folder beside the exe.
        /// </summary>
        public string getTPMaintenanceProgramPath
        {
            get
            {
                if (0 < Settings.Default.TPMaintenanceProgramPath.Length)
                {
                    return Settings.Default.TPMaintenanceProgramPath;
                }
                return AppPath(Settings.Default.ProjectTPMaintenancePath);
            }
        }
    }
}
