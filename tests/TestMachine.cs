using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MultiMonitorControler.Panels;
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

        /// <summary>
        /// The first five bytes (10 hex digits) of each packet sent, in order.
        /// </summary>
        public string[] Packets()
        {
            return Lines("packets.log").Select(l => l.Split('\t')[1].Substring(0, 10)).ToArray();
        }

        /// <summary>
        /// Plugs in a second USB touch controller: the seed's, as PID_0002 with its own instance ids.
        /// </summary>
        public void AddSecondController()
        {
            File.AppendAllLines(Path.Combine(State, "devices"), Lines("devices").Where(l => l.Contains("VID_1234&PID_0001")).Select(l => l
                .Replace("PID_0001", "PID_0002").Replace("5&1A2B3C4D&0&1", "5&3C4D5E6F&0&2").Replace("6&2B3C4D5E&0&", "6&4D5E6F70&0&")).ToList());
            UnmanagedControler.exDevMgrInit();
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
    /// Works the program's pages as a user does, reaching their private fields and handlers by
    /// reflection.
    /// </summary>
    static class Pages
    {
        /// <summary>
        /// A page created and filled by its FormShow, without a host window.
        /// </summary>
        public static T Shown<T>() where T : Panels.BaseForm, new()
        {
            var page = new T();
            page.CreateControl();
            page.FormShow();
            return page;
        }

        public static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static object Call(object form, string method, params object[] args)
        {
            return form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        /// <summary>
        /// Runs an event handler as its control does.
        /// </summary>
        public static void Click(object form, string handler, object sender = null)
        {
            Call(form, handler, sender, EventArgs.Empty);
        }

        /// <summary>
        /// Selects the row of inst in the page's DeviceListBox (none when inst is null).
        /// </summary>
        public static void Select(object form, string inst)
        {
            ListBox list = Get<ListBox>(form, "DeviceListBox");
            list.SelectedIndex = inst == null ? -1 : list.Items.Cast<object>().ToList().FindIndex(o => o.ToString().Contains("[" + inst + "]"));
        }

        /// <summary>
        /// Installs the driver on each device through the Device addition page; the caller answers
        /// its questions.
        /// </summary>
        public static void Install(params string[] insts)
        {
            var page = new DeviceAdditionForm(null);
            page.FormShow();
            foreach (string inst in insts)
            {
                Select(page, inst);
                Click(page, "Install_Click");
            }
        }

        /// <summary>
        /// Shows the page in a shown window, as PanelControler.Change does in the main window.
        /// </summary>
        public static void ShowIn(Form host, BaseForm page)
        {
            host.Controls.Add(page);
            host.Show();
            page.Visible = true;
            page.FormShow();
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
