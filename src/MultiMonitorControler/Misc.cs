using System;
using System.Windows.Forms;

namespace MultiMonitorControler
{
    /// <summary>
    /// Small helpers shared by the pages and the calibration screens.
    /// </summary>
    static class Misc
    {
        /// <summary>
        /// Case-insensitive equality; two nulls are equal, a null and a string are not.
        /// </summary>
        public static bool CompareStringToUpper(string str1, string str2)
        {
            if ((null == str1) || (null == str2))
            {
                return (str1 == str2);
            }
            return (str1.ToUpper() == str2.ToUpper());
        }

        private static Form MainForm()
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is MainForm)
                {
                    return form;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the main window the focus again after a dialog or a calibration screen.
        /// </summary>
        public static void ActivateMainForm()
        {
            Form main = MainForm();
            if (null != main)
            {
                main.Activate();
            }
        }

        /// <summary>
        /// Brings the main window above the other windows.
        /// </summary>
        public static void TopMostMainForm()
        {
            Form main = MainForm();
            if (null != main)
            {
                main.TopMost = true;
                main.TopMost = false;
            }
        }

        /// <summary>
        /// Screen.DeviceName can carry a NUL and garbage after the name; the name is the part
        /// before the first NUL, as the display names of the monitor list are.
        /// </summary>
        public static string ScreenClassCutDeviceName(string deviceName)
        {
            int end = deviceName.IndexOf('\0');
            return ((0 <= end) ? deviceName.Substring(0, end) : deviceName);
        }

        /// <summary>
        /// Distance between two points.
        /// </summary>
        public static double calculation2PointLength(float x1, float y1, float x2, float y2)
        {
            return Math.Sqrt(((x2 - x1) * (x2 - x1)) + ((y2 - y1) * (y2 - y1)));
        }
    }
}
