/*
 * Keeps an ordered list of BaseForm panels and shows one of them at a time, chosen by name. As a
 * Form, it receives WM_DEVICECHANGE after registering its own handle through DeviceEvent, and it
 * also listens for display-settings changes. Both paths call FormUpdate, which shows the current
 * panel again. NowIndex holds the list position of the shown panel, with -1 meaning none yet.
 * Switching is refused while any panel reports a show or hide in progress, so a Change requested
 * during a transition returns false and must be tried again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;

using Microsoft.Win32;

using MultiMonitorControler.Forms;
using MultiMonitorControler.Panels;


namespace MultiMonitorControler
{
    public class PanelControler :Form
    {
        /// <summary>
        /// Raised from the display-settings handler after the current panel has been shown again.
        /// </summary>
        public event EventHandler Event_ScreenChanged;

        /// <summary>
        /// One registered panel: its lookup name, a caller-chosen index returned by index(), and a
        /// destruction flag stored alongside.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class myPanel
        {
            internal BaseForm panel;
            internal string name;
            internal int index;
            internal bool destruction;
        }
        /// <summary>
        /// Kept in the order of the add calls. NowIndex and panel(int) use list positions, not the
        /// stored index values.
        /// </summary>
        private List<myPanel> myPanels = new List<myPanel>();

        private DeviceEvent dEvnet = null;
        /// <summary>
        /// Stays at -1 until the first successful Change.
        /// </summary>
        private int NowIndex = -1;

        //********************************************************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        //********************************************************************************
        public PanelControler()
        {
            this.NowIndex = -1;

            // Display changes arrive through this handler. DeviceEvent then registers this form's
            // handle, so device broadcasts reach WndProc below.
            SystemEvents.DisplaySettingsChanged += this.SystemEvents_DisplaySettingChanged;
            dEvnet = new DeviceEvent(this);
        }

        //********************************************************************************
        /// <summary>
        /// デバイス変更通知の処理
        /// </summary>
        /// <param name="m">ウィンドウメッセージ</param>
        //********************************************************************************
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case DeviceEvent.WM_DEVICECHANGE:
                    string deviceName;

                    // 0x8000 = DBT_DEVICEARRIVAL, 0x8004 = DBT_DEVICEREMOVECOMPLETE
                    if ((m.WParam.ToInt32() == 0x8000) || (m.WParam.ToInt32() == 0x8004))
                    {
                        deviceName = dEvnet.DeviceName(ref m);
                        System.Diagnostics.Trace.WriteLine("DeviceChangeEvent " + deviceName);
                        if ("" == deviceName)
                        {
                            // Broadcasts that are not device-interface records return before
                            // base.WndProc, so they get no default processing.
                            return;
                        }
                        // Only interface names containing Col01 show the panel again. Every other
                        // name falls through to base.WndProc unchanged.
                        if (deviceName.Contains("Col01"))
                        {
                            this.FormUpdate();
                        }
                    }

                    break;
            }
            base.WndProc(ref m);
        }
        //********************************************************************************
        /// <summary>
        /// システムイベント
        /// ディスプレイコネクタ変更については各デバイスに任せる
        /// </summary>
        /// <param name="sender">n/a</param>
        /// <param name="e">n/a</param>
        //********************************************************************************
        private void SystemEvents_DisplaySettingChanged(object sender, EventArgs e)
        {
            try
            {
                this.FormUpdate();
                // Any exception, whether from FormUpdate or from a handler of Event_ScreenChanged,
                // is swallowed here and goes no further.
                Event_ScreenChanged(this, EventArgs.Empty);
            }
            catch
            {
            }
        }
        //********************************************************************************
        //********************************************************************************

        //********************************************************************************
        /// <summary>
        /// 現在のパネルを再表示
        /// </summary>
        //********************************************************************************
        private void FormUpdate()
        {
            try
            {
                // Skipped while the panel is already showing or hiding, so a notification in
                // mid-transition does not start another one. Before any Change, NowIndex is -1,
                // the indexer throws, and the empty catch ends the call.
                if (myPanels[NowIndex].panel.getFormState)
                {
                    return;
                }
                myPanels[NowIndex].panel.FormShow();
            }
            catch { }
        }

        //********************************************************************************
        /// <summary>
        /// パネル追加
        /// </summary>
        //********************************************************************************
        public void add(BaseForm target)
        {
            // These overloads default the name to an empty string, index to 0 and destruction to
            // false.
            _add(target, "", 0, false);
        }
        //********************************************************************************
        /// <summary>
        /// パネル追加
        /// </summary>
        //********************************************************************************
        public void add(BaseForm target, string name)
        {
            _add(target, name, 0, false);
        }
        //********************************************************************************
        /// <summary>
        /// パネル追加
        /// </summary>
        //********************************************************************************
        public void add(BaseForm target, int index)
        {
            _add(target, "", index, false);
        }
        //********************************************************************************
        /// <summary>
        /// パネル追加
        /// </summary>
        //********************************************************************************
        public void add(BaseForm target, string name, int index)
        {
            _add(target, name, index, false);
        }
        //********************************************************************************
        /// <summary>
        /// パネル追加
        /// </summary>
        //********************************************************************************
        public void add(BaseForm target, string name, int index, bool destruction)
        {
            _add(target, name, index, destruction);
        }
        //********************************************************************************
        /// <summary>
        /// パネル追加
        /// </summary>
        //********************************************************************************
        public void add(BaseForm target, string name, bool destruction)
        {
            _add(target, name, 0, destruction);
        }
        //********************************************************************************
        /// <summary>
        /// パネル追加
        /// </summary>
        //********************************************************************************
        private void _add(BaseForm target, string name, int index, bool destruction)
        {
            myPanel newEntry = new myPanel();
            newEntry.panel = target;
            newEntry.index = index;
            newEntry.name = name;
            newEntry.destruction = destruction;
            // Duplicate names are not checked. With two equal names, index() and Change() both
            // find the first one.
            myPanels.Add(newEntry);
        }
        //********************************************************************************
        /// <summary>
        /// パネルの数を設定、参照する
        /// </summary>
        //********************************************************************************
        public int count
        {
            // Assignments are ignored; the count always comes from the list.
            set { ;}
            get { return myPanels.Count;}
        }
        //********************************************************************************
        /// <summary>
        /// Form参照
        /// </summary>
        //********************************************************************************
        public BaseForm panel(int value)
        {
            // value is a list position, and positions outside the list throw.
            return myPanels[value].panel;
        }

        //********************************************************************************
        /// <summary>
        /// index検索
        /// </summary>
        //********************************************************************************
        public int index(string value)
        {
            for (int i = 0; i < myPanels.Count; i++)
            {
                if (myPanels[i].name == value)
                {
                    return myPanels[i].index;
                }
            }
            // An unknown name gives 0, the same value as a panel added with the default index.
            return 0;
        }

        //********************************************************************************
        /// <summary>
        /// 操作中
        /// </summary>
        //********************************************************************************
        public bool Being { set {; } get { return _Being(); } }
        private bool _Being()
        {
            for (int i = 0; i < myPanels.Count; i++)
            {
                if (myPanels[i].panel.getFormState)
                {
                    // The first panel found in a transition is enough to report true, and its Name
                    // goes to the trace.
                    System.Diagnostics.Trace.WriteLine("TRACE: PanelControler::_Being() = true (" + myPanels[i].panel.Name + ")");
                    return true;
                }
            }
            return false;
        }
        //********************************************************************************
        /// <summary>
        /// Panel切換え
        /// </summary>
        //********************************************************************************
        public bool Change(string name, bool Reflesh, bool Destruction)
        {
            for (int i = 0; i < myPanels.Count; i++)
            {
                if (myPanels[i].name == name)
                {
                    // Passes the list position of the first matching panel, not its stored index
                    // field. An unknown name returns false without touching the shown panel.
                    return _Change(i, Reflesh, Destruction);
                }
            }
            return false;
        }
        //********************************************************************************
        /// <summary>
        /// Panel切換え
        /// </summary>
        //********************************************************************************
        private bool _Change(int index, bool Reflesh, bool Destruction)
        {
            // No switch is allowed while any panel is in the middle of a show or hide.
            if (this.Being)
            {
                return false;
            }
            // Reflesh set to true lets the current panel be hidden and shown again; without it,
            // selecting the current panel again is refused.
            if (!Reflesh && this.NowIndex == index)
            {
                return false;
            }
            if ((this.NowIndex >= 0) && this.NowIndex <= myPanels.Count)
            {
                // The old panel is hidden before the new one is shown, by setting Visible and also
                // calling FormHide or FormShow.
                myPanels[this.NowIndex].panel.Visible = false;
                myPanels[this.NowIndex].panel.FormHide();
            }
            if ((index >= 0) && index <= myPanels.Count)
            {
                myPanels[index].panel.Visible = true;
                myPanels[index].panel.FormShow();
            }
            // NowIndex is updated last, after the new panel has been shown.
            this.NowIndex = index;
            return true;
        }

        //********************************************************************************
        /// <summary>
        /// 現在のパネルのモニタID不一致チェック
        /// </summary>
        //********************************************************************************
        public bool MissmatchMonitorID()
        {
            bool stateCode = false;

            // Returns false when no panel has been shown yet; otherwise the current panel gives
            // the answer.
            if ((this.NowIndex >= 0) && this.NowIndex <= myPanels.Count)
            {
                stateCode = myPanels[this.NowIndex].panel.MissmatchMonitorID();
            }
            return stateCode;
        }
    }
}
