using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MultiMonitorControler.Unmanaged;

namespace MultiMonitorControler.Tests
{
    /// <summary>
    /// A fresh stand-in machine for one test: a state folder seeded from stubs/seed and named by
    /// MMC_STATE, with the device manager started as the program starts it.
    /// </summary>
    sealed class TestMachine : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly string State;

        public TestMachine()
        {
            State = Path.Combine(Path.GetTempPath(), "mmc-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(State);
            foreach (string file in Directory.GetFiles(Path.Combine(Root, "stubs", "seed")))
            {
                File.Copy(file, Path.Combine(State, Path.GetFileName(file)));
            }
            Environment.SetEnvironmentVariable("MMC_STATE", State);
            UnmanagedControler.exDevMgrInit();
        }

        /// <summary>
        /// Lines of a state file (packets.log, tabletpc.log, ...), none when it is missing.
        /// </summary>
        public string[] Lines(string name)
        {
            string path = Path.Combine(State, name);
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }

        public void Dispose()
        {
            UnmanagedControler.exDevMgrFinish();
            Directory.Delete(State, true);
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }
    }

    /// <summary>
    /// Answers the message boxes that the program shows while a test runs, as a user would, and
    /// records their texts.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        public readonly List<string> Texts = new List<string>();
        private readonly Timer timer = new Timer { Interval = 50 };

        public Dialogs(DialogResult answer)
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Modal && form.GetType().Name == "MessageBoxForm")
                    {
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        Texts.Add((string)text.GetValue(form));
                        form.DialogResult = answer;
                        break;
                    }
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
