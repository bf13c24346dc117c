/*
 * Provides a topmost window that receives raw mouse, keyboard and HID input and passes it on to
 * subscribers. The constructor lays out the form, records its starting position and size in
 * FormX/FormY/FormW/FormH, and subscribes to the three events of a PanelRawInput. The Load handler
 * then registers the window handle with that object. While the form is visible, each window
 * message goes first to PanelRawInput.RawInputProc, and the resulting events come back through the
 * OnRawInput methods, which re-raise them with the form as sender. Closing is refused while
 * PanelActive is true, and the class style disables the close button. CalibrationPanelPaintEvent
 * carries a Graphics object in an event argument.
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Diagnostics;
using MultiMonitorControler.Unmanaged;

namespace Calibration.CabInfo.Panel
{
    /// <summary>
    /// 表示位置設定のための画面を提供するクラスです。
    /// このクラスはポインティングデバイスとキーボードからの入力を受けるためにFormを継承しています。
    /// </summary>
    public class MappingPanelFormDummy : Form
    {
        // 各種プロパティ
        public bool PanelVisible { set; get; }
        public bool PanelActive { set; get; }
        public bool UserCancel { set; get; }
        public bool UserRetry { set; get; }
        public int TouchDeviceCheckMode { set; get; }
        public bool ConfirmTouchPointImage { set; get; }
        public int FormX { set; get; }
        public int FormY { set; get; }
        public int FormW { set; get; }
        public int FormH { set; get; }

        /// <summary>
        /// 閉じるボタン無効化のクラススタイル
        /// </summary>
        private const int CP_NOCLOSE_BUTTON = 0x200;

        private System.ComponentModel.IContainer components = null;

        // 閉じるボタン無効化
        protected override CreateParams CreateParams
        {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                CreateParams cp = base.CreateParams;
                // OR-ing the flag keeps every class style the base form already set, whereas
                // assigning it would drop them.
                cp.ClassStyle = cp.ClassStyle | CP_NOCLOSE_BUTTON;
                return cp;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MappingPanelFormDummy()
        {
            try
            {
                // InitializeComponent must run first so that Location, Width and Height below hold
                // the designer values: a client area of 321 x 259 plus the window frame.
                this.InitializeComponent();

                // Formのサイズ保存
                this.StartPosition = FormStartPosition.Manual;
                FormX = Location.X;
                FormY = Location.Y;
                FormW = this.Width;
                FormH = this.Height;

                // RAW入力設定
                PanelRI = new PanelRawInput();
                // These subscriptions are in place before the Load handler registers the window
                // with PanelRawInput.
                PanelRI.EVH_RawInputMouse += OnRawInputMouse;
                PanelRI.EVH_RawInputKeyboard += OnRawInputKeyboard;
                PanelRI.EVH_RawInputHid += OnRawInputHid;

                PanelVisible = false;
                PanelActive = false;
            }
            catch
            {
                // A failure above is only traced, and construction continues with whatever was set
                // before the exception.
                Trace.WriteLine("CATCH: MappingPanelForm::MappingPanelForm()");
            }
        }

        private PanelRawInput PanelRI;


        /// <summary>
        /// イベント登録
        /// </summary>
        public event EventHandler<CalibrationRawInputMouseEvent> EVH_RawInputMouse;
        public event EventHandler<CalibrationRawInputKeyboardEvent> EVH_RawInputKeyboard;
        public event EventHandler<CalibrationRawInputHidEvent> EVH_RawInputHid;


        /// <summary>
        /// フォーム表示
        /// </summary>
        public void FormShow()
        {
            this.Show();
        }

        /// <summary>
        /// フォーム非表示
        /// </summary>
        public void FormHide()
        {
            // Hide is skipped when the form is already hidden, so repeated calls do nothing.
            if (true == this.Visible)
            {
                this.Hide();
            }
        }

        /// <summary>
        /// フォーム再描画
        /// </summary>
        public void FormRefresh()
        {
            if (true == this.Visible)
            {
                this.Refresh();
            }
        }

        /// <summary>
        /// Event_Load
        /// </summary>
        private void MappingPanelForm_Load(object sender, EventArgs e)
        {
            // RAW入力設定
            PanelRI.RawInputEntry(this.Handle);
        }

        /// <summary>
        /// Event_FormClosing
        /// </summary>
        private void MappingPanelForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Trace.WriteLine("MappingPanelForm_FormClosing: ");

            // アクティブ中のみクローズキャンセル
            if (PanelActive)
            {
                Trace.WriteLine("MappingPanelForm_FormClosing: PanelActive");
                // Setting Cancel keeps the window open whatever the close reason, so PanelActive
                // must be cleared before Close can succeed.
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Event_FormClosed
        /// </summary>
        private void MappingPanelForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Trace.WriteLine("MappingPanelForm_FormClosed: ");
        }

        /// <summary>
        /// Eventハンドラ:RawMouseMoveイベント
        /// </summary>
        /// <param name="_sender"></param>
        /// <param name="_e"></param>
        public void OnRawInputMouse(Object _sender, CalibrationRawInputMouseEvent _e)
        {
            if (EVH_RawInputMouse != null)
            {
                // The form, not PanelRawInput, is passed as sender, so subscribers see this form
                // as the source. The null check skips the call when nobody has subscribed.
                EVH_RawInputMouse(this, _e);
            }
        }
        /// <summary>
        /// Eventハンドラ:RawKeyboardイベント
        /// </summary>
        /// <param name="_sender"></param>
        /// <param name="_e"></param>
        public void OnRawInputKeyboard(Object _sender, CalibrationRawInputKeyboardEvent _e)
        {
            if (EVH_RawInputKeyboard != null)
            {
                EVH_RawInputKeyboard(this, _e);
            }
        }
        /// <summary>
        /// Eventハンドラ:RawHidイベント
        /// </summary>
        /// <param name="_sender"></param>
        /// <param name="_e"></param>
        public void OnRawInputHid(Object _sender, CalibrationRawInputHidEvent _e)
        {
            if (EVH_RawInputHid != null)
            {
                EVH_RawInputHid(this, _e);
            }
        }


        /// <summary>
        /// WndProc
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {
                // Raw input is only processed while the form is visible, so messages reaching a
                // hidden form are not handed to PanelRawInput.
                if (true == this.Visible)
                {
                    PanelRI.RawInputProc(ref m);
                }
            }
            catch
            {
                // Exceptions from raw input handling are traced and swallowed, so base.WndProc
                // below still receives every message.
                Trace.WriteLine("CATCH: MappingPanelForm::WndProc ");
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A manual start position means the window appears wherever Location is set, not where
        /// Windows would place it. TopMost keeps it above other windows, and it has no taskbar
        /// entry.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MappingPanelForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(321, 259);
            this.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MappingPanelForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Monitor Name";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.MappingPanelForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MappingPanelForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MappingPanelForm_FormClosing);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Event argument that hands a Graphics object to paint handlers. It stores the reference it is
    /// given and exposes it read-only through GP.
    /// </summary>
    public class CalibrationPanelPaintEvent : EventArgs
    {
        private Graphics graphics;

        public CalibrationPanelPaintEvent(Graphics _graphics)
        {
            graphics = _graphics;
        }

        public Graphics GP
        {
            get { return graphics; }
        }
    }
}
