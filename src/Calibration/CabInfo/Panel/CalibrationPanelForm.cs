  /*
   * Shows a borderless, topmost panel that guides the user through touch calibration and mouse
   * mapping, and relays what happens on it to subscribers as events. Callers set FormX, FormY,
   * FormW and FormH before the first Show, because the Load handler uses them to size the form and
   * lay out its labels and buttons. FormShow hides all guidance, and CalibrationGuidOn or
   * MouseMappingGuidOn then picks which labels and buttons appear. Painting of pictureBox1 goes to
   * EVH_PanelPaint subscribers, button clicks become the EVH_User events, and window messages pass
   * through a PanelRawInput whose mouse, keyboard and HID events are raised again with this form
   * as sender.
   */
  using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

namespace Calibration.CabInfo.Panel
{
    public partial class CalibrationPanelForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Backing field for PanelActive. While it is true, FormClosing cancels every close of the
        /// form.
        /// </summary>
        private bool bPanelActive = false;
        
        /// <summary>
        /// Raised from pictureBox1's Paint handler with that paint's Graphics, so subscribers draw
        /// the whole panel surface.
        /// </summary>
        public event EventHandler<CalibrationPanelPaintEvent> EVH_PanelPaint;
        public event EventHandler<CalibrationRawInputMouseEvent> EVH_RawInputMouse;
        public event EventHandler<CalibrationRawInputKeyboardEvent> EVH_RawInputKeyboard;
        public event EventHandler<CalibrationRawInputHidEvent> EVH_RawInputHid;
        /// <summary>
        /// Raised by the Next, Cancel and Reset button clicks, which pass the click's EventArgs
        /// through unchanged.
        /// </summary>
        public event EventHandler<EventArgs> EVH_UserNext;
        public event EventHandler<EventArgs> EVH_UserCancel;
        public event EventHandler<EventArgs> EVH_UserReset;

        /// <summary>
        /// Created in the constructor and given the window handle in Load. WndProc feeds it
        /// messages only while the form is visible.
        /// </summary>
        private PanelRawInput PanelRI;
        public System.Drawing.FontFamily labelFontFamily { get; set; }

        public bool PanelVisible { get; set; }
        public bool PanelActive { get { return bPanelActive; } set { bPanelActive = value; } }
        public bool UserCancel { get; set; }
        public bool UserRetry { get; set; }
        public bool ConfirmMode { get; set; }
        public bool ConfirmTouchPointImage { get; set; }
        /// <summary>
        /// Desktop position and client size applied in Load. FormW and FormH are also the centre
        /// reference for moveLabel and moveButton, so a change after Load only affects later calls
        /// to those methods.
        /// </summary>
        public int FormX { get; set; }
        public int FormY { get; set; }
        public int FormW { get; set; }
        public int FormH { get; set; }
        /// <summary>
        /// CabPanelEnterBtnOnly, CabPanelBtn and MapPanelBtn are read from application settings in
        /// the constructor. CabPanelEnterBtnOnly also picks the button layout in Load, and together
        /// with BtnEnabled these flags decide button visibility in the Guid methods.
        /// </summary>
        public bool CabPanelEnterBtnOnly { get; set; }
        public bool BtnEnabled { get; set; }
        public bool CabPanelBtn { get; set; }
        public bool MapPanelBtn { get; set; }


        /// <summary>
        /// Sets up a hidden, borderless 800 by 600 panel at the origin, reads the button settings,
        /// then wires PanelRawInput events to the relay methods below. If any step throws, the
        /// remaining steps are skipped and only a trace line records it, so members that use
        /// PanelRI rely on this constructor having completed.
        /// </summary>
        public CalibrationPanelForm()
        {
            try
            {
                this.InitializeComponent();
                this.Visible = false;
                this.ControlBox = false;
                this.FormBorderStyle = FormBorderStyle.None;
                this.MaximizeBox = false;
                this.MinimizeBox = false; ;
                this.ShowInTaskbar = false;
                this.StartPosition = FormStartPosition.CenterParent;
                this.Text = "";
                FormX = 0;
                FormY = 0;
                FormW = 800;
                FormH = 600;
                this.PanelVisible = false;
                this.PanelActive = false;
                this.UserCancel = false;
                this.UserRetry = false;
                // The two integer settings map to bool as nonzero is true, so 0 hides the buttons
                // and 1 or 2 shows them.
                CabPanelEnterBtnOnly = MultiMonitorControler.Properties.Settings.Default.CabPanelEnterBtnOnly;
                this.BtnEnabled = true;
                this.CabPanelBtn = MultiMonitorControler.Properties.Settings.Default.CabPanelBtn == 0 ? false : true;
                this.MapPanelBtn = MultiMonitorControler.Properties.Settings.Default.MapPanelBtn == 0 ? false : true;


                PanelRI = new PanelRawInput();
                PanelRI.EVH_RawInputMouse += OnRawInputMouse;
                PanelRI.EVH_RawInputKeyboard += OnRawInputKeyboard;
                PanelRI.EVH_RawInputHid += OnRawInputHid;

            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: CalibrationPanelForm::CalibrationPanelForm()");
            }
        }
        /// <summary>
        /// Hides every guidance label and all three buttons and leaves pictureBox1 as it is.
        /// FormShow calls this so no guidance from a previous step stays on screen.
        /// </summary>
        public void AllGuidOff()
        {
            this.CabInputLabel.Visible = false;
            this.CabConfirmtLabel.Visible = false;
            this.MouseMappingLabel.Visible = false;
            this.MouseDeviceLabel.Visible = false;
            this.MouseDeviceNameLabel.Visible = false;
            this.CabPrevConfirmtLabel.Visible = false;
            this.NextBtn.Visible = false;
            this.CancelBtn.Visible = false;
            this.ResetBtn.Visible = false;
        }
        /// <summary>
        /// Chooses one of three screens. When ConfirmTouchPointImage is false, CabInputLabel shows
        /// and only Cancel is enabled. When both it and ConfirmMode are true, CabConfirmtLabel
        /// shows with all buttons enabled. When only it is true, CabPrevConfirmtLabel shows with
        /// just Next enabled. CabPanelEnterBtnOnly overrides this and shows Next alone, and only on
        /// the two confirm screens. With BtnEnabled false, visibility follows CabPanelBtn and
        /// Enabled keeps whatever an earlier call set. With BtnEnabled true and CabPanelBtn false,
        /// the buttons are not touched at all.
        /// </summary>
        public void CalibrationGuidOn()
        {
            if (ConfirmTouchPointImage)
            {
                if (ConfirmMode)
                {
                    this.CabInputLabel.Visible = false;
                    this.CabConfirmtLabel.Visible = true;
                    this.CabPrevConfirmtLabel.Visible = false;
                    if (CabPanelEnterBtnOnly)
                    {
                        this.NextBtn.Visible = true;
                        this.CancelBtn.Visible = false;
                        this.ResetBtn.Visible = false;
                    }
                    else
                    {
                        if (!BtnEnabled)
                        {
                            this.NextBtn.Visible = this.CabPanelBtn;
                            this.CancelBtn.Visible = this.CabPanelBtn;
                            this.ResetBtn.Visible = this.CabPanelBtn;
                        }
                        else
                        {
                            if (this.CabPanelBtn)
                            {
                                this.NextBtn.Visible = true;
                                this.CancelBtn.Visible = true;
                                this.ResetBtn.Visible = true;
                                this.NextBtn.Enabled = true;
                                this.CancelBtn.Enabled = true;
                                this.ResetBtn.Enabled = true;
                            }
                        }
                    }
                }
                else
                {
                    this.CabInputLabel.Visible = false;
                    this.CabConfirmtLabel.Visible = false;
                    this.CabPrevConfirmtLabel.Visible = true;
                    if (CabPanelEnterBtnOnly)
                    {
                        this.NextBtn.Visible = true;
                        this.CancelBtn.Visible = false;
                        this.ResetBtn.Visible = false;
                    }
                    else
                    {
                        if (!BtnEnabled)
                        {
                            this.NextBtn.Visible = this.CabPanelBtn;
                            this.CancelBtn.Visible = false;
                            this.ResetBtn.Visible = false;
                        }
                        else
                        {
                            if (this.CabPanelBtn)
                            {
                                this.NextBtn.Visible = true;
                                this.CancelBtn.Visible = true;
                                this.ResetBtn.Visible = true;
                                this.NextBtn.Enabled = true;
                                this.CancelBtn.Enabled = false;
                                this.ResetBtn.Enabled = false;
                            }
                        }
                    }
                }
            }
            else
            {
                this.CabInputLabel.Visible = true;
                this.CabConfirmtLabel.Visible = false;
                this.CabPrevConfirmtLabel.Visible = false;
                if (CabPanelEnterBtnOnly)
                {
                    this.NextBtn.Visible = false;
                    this.CancelBtn.Visible = false;
                    this.ResetBtn.Visible = false;
                }
                else
                {
                    if (!BtnEnabled)
                    {
                        this.NextBtn.Visible = false;
                        this.CancelBtn.Visible = this.CabPanelBtn;
                        this.ResetBtn.Visible = false;
                    }
                    else
                    {
                        if (this.CabPanelBtn)
                        {
                            this.NextBtn.Visible = true;
                            this.CancelBtn.Visible = true;
                            this.ResetBtn.Visible = true;
                            this.NextBtn.Enabled = false;
                            this.CancelBtn.Enabled = true;
                            this.ResetBtn.Enabled = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Switches to the mouse mapping screen: hides pictureBox1, shows the mapping labels with a
        /// blank device list, and applies the same button rules as CalibrationGuidOn using
        /// MapPanelBtn. Reset is never enabled here, and with CabPanelEnterBtnOnly no button shows.
        /// Nothing in this form turns pictureBox1 back on.
        /// </summary>
        public void MouseMappingGuidOn()
        {
            this.pictureBox1.Visible = false;
            this.MouseMappingLabel.Visible = true;
            this.MouseDeviceLabel.Visible = true;
            SetMouseMappingDeviceName("");
            this.MouseDeviceNameLabel.Visible = true;
            if (CabPanelEnterBtnOnly)
            {
                this.NextBtn.Visible = false;
                this.CancelBtn.Visible = false;
                this.ResetBtn.Visible = false;
            }
            else
            {
                if (!BtnEnabled)
                {
                    this.NextBtn.Visible = this.MapPanelBtn;
                    this.CancelBtn.Visible = this.MapPanelBtn;
                    this.ResetBtn.Visible = false;
                }
                else
                {
                    if (this.MapPanelBtn)
                    {
                        this.NextBtn.Visible = true;
                        this.CancelBtn.Visible = true;
                        this.ResetBtn.Visible = true;
                        this.NextBtn.Enabled = true;
                        this.CancelBtn.Enabled = true;
                        this.ResetBtn.Enabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// Sets the device list text and re-anchors the label directly under MouseDeviceLabel. An
        /// empty string becomes four lines that each hold a single space, so the label still
        /// carries four lines of text. _devNames must not be null, since its Length is read first.
        /// </summary>
        public void SetMouseMappingDeviceName(string _devNames)
        {
            string devNames = _devNames;
            if (0 >= devNames.Length)
            {
                devNames = " " + System.Environment.NewLine + " " + System.Environment.NewLine + " " + System.Environment.NewLine + " " + System.Environment.NewLine;
            }
            this.MouseDeviceNameLabel.Text = devNames;
            moveLabel(3, MouseDeviceNameLabel, MouseDeviceLabel);
        }
        /// <summary>
        /// Clears all guidance and sets PanelVisible before Show, then invalidates pictureBox1 so
        /// EVH_PanelPaint subscribers redraw. The trace lines only record a call made while the
        /// panel is already shown; the call still goes ahead.
        /// </summary>
        public void FormShow()
        {
            if(PanelVisible)
            {
                System.Diagnostics.Trace.WriteLine("TRACE: CalibrationPanelForm::FormShow() call PanelVisible=true");
            }
            if (Visible)
            {
                System.Diagnostics.Trace.WriteLine("TRACE: CalibrationPanelForm::FormShow() call Visible=true");
            }
            AllGuidOff();
            this.PanelVisible = true;
            this.Show();
            System.Diagnostics.Trace.WriteLine("TRACE: CalibrationPanelForm::FormShow() call pictureBox1.Invalidate()");
            this.pictureBox1.Invalidate();
        }
        /// <summary>
        /// Clears PanelVisible, hides the form, then calls
        /// MultiMonitorControler.Misc.TopMostMainForm. As with FormShow, a repeated call is traced
        /// but not skipped.
        /// </summary>
        public void FormHide()
        {
            if (!PanelVisible)
            {
                System.Diagnostics.Trace.WriteLine("TRACE: CalibrationPanelForm::FormHide() call PanelVisible=false");
            }
            if (!Visible)
            {
                System.Diagnostics.Trace.WriteLine("TRACE: CalibrationPanelForm::FormHide() call Visible=false");
            }
            this.PanelVisible = false;
            this.Hide();
            MultiMonitorControler.Misc.TopMostMainForm();
        }
        /// <summary>
        /// Forces an immediate repaint of the form and its children, which includes pictureBox1 and
        /// so EVH_PanelPaint, but only while the form is visible.
        /// </summary>
        public void FormRefresh()
        {
            if (Visible)
            {
                this.Refresh();
            }
        }
        /// <summary>
        /// Places _label relative to the form centre (FormW/2, FormH/2) or to _base. Modes 0 and 1
        /// centre the label horizontally and put its bottom edge 10 pixels above centre: with 800
        /// by 600 and a 200 by 40 label, x = 400 - 100 = 300 and y = 300 - 40 - 10 = 250. Mode 2
        /// aligns the left edge with _base and starts 30 pixels below it, and mode 3 places the
        /// label directly below _base. Any other mode centres on both axes.
        /// </summary>
        private void moveLabel(int _mode, Label _label, Label _base)
        {
            try
            {
                int cx = FormW / 2, cy = FormH / 2;
                int w = _label.Size.Width, h = _label.Size.Height;
                int x = _label.Location.X, y = _label.Location.Y;
                x = cx - w / 2;	// center
                y = cy - h / 2;	// center

                // _base is read only in modes 2 and 3, so null is fine for modes 0 and 1. A null
                // _base in mode 2 or 3 throws, the catch traces it, and the label keeps its old
                // location.
                switch (_mode)
                {
                    case 0:
                        y = cy - h - 10;
                        break;
                    case 1:
                        y = cy - h - 10;
                        break;
                    case 2:
                        x = _base.Location.X;
                        y = _base.Location.Y + _base.Size.Height + 30;
                        break;
                    case 3:
                        x = _base.Location.X;
                        y = _base.Location.Y + _base.Size.Height ;
                        break;
                }
                System.Diagnostics.Trace.WriteLine("TRACE: CalibrationPanelForm::moveLabel() mode=" + _mode.ToString() + " label x,y,w,h= " + _label.Location.X.ToString().PadLeft(5, ' ') + "," + _label.Location.Y.ToString().PadLeft(5, ' ') + "," + _label.Size.Width.ToString().PadLeft(5, ' ') + "," + _label.Size.Height.ToString().PadLeft(5, ' ') + " new x,y,w,h= " + x.ToString().PadLeft(5, ' ') + "," + y.ToString().PadLeft(5, ' ') + "," + w.ToString().PadLeft(5, ' ') + "," + h.ToString().PadLeft(5, ' '));
                _label.Location = new Point(x, y);
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: CalibrationPanelForm::moveLabel()");
            }
        }

        /// <summary>
        /// Uses the same centring as moveLabel, but modes 2 and 3 keep the button horizontally
        /// centred and take only their vertical offset from _pointBase and _sizeBase. With a base
        /// at y = 300 and 80 high, mode 2 gives y = 300 + 80 + 30 = 410.
        /// </summary>
        private void moveButton(int _mode, Button _button, Point _pointBase, Size _sizeBase)
        {
            try
            {
                int cx = FormW / 2, cy = FormH / 2;
                int w = _button.Size.Width, h = _button.Size.Height;
                int x = _button.Location.X, y = _button.Location.Y;
                x = cx - w / 2;	// center
                y = cy - h / 2;	// center

                switch (_mode)
                {
                    case 0:
                        y = cy - h - 10;
                        break;
                    case 1:
                        y = cy - h - 10;
                        break;
                    case 2:
                        y = _pointBase.Y + _sizeBase.Height + 30;
                        break;
                    case 3:
                        y = _pointBase.Y + _sizeBase.Height;
                        break;
                }
                System.Diagnostics.Trace.WriteLine("TRACE: CalibrationPanelForm::moveButton() mode=" + _mode.ToString() + " label x,y,w,h= " + _button.Location.X.ToString().PadLeft(5, ' ') + "," + _button.Location.Y.ToString().PadLeft(5, ' ') + "," + _button.Size.Width.ToString().PadLeft(5, ' ') + "," + _button.Size.Height.ToString().PadLeft(5, ' ') + " new x,y,w,h= " + x.ToString().PadLeft(5, ' ') + "," + y.ToString().PadLeft(5, ' ') + "," + w.ToString().PadLeft(5, ' ') + "," + h.ToString().PadLeft(5, ' '));
                _button.Location = new Point(x, y);
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: CalibrationPanelForm::moveButton()");
            }
        }
        /// <summary>
        /// Puts _button on the same row as _base, to its left in mode 1 or its right in mode 2,
        /// with _space.Width pixels between them. With _base at x = 350 and width 100, a 100-wide
        /// button and a gap of 20, mode 1 gives x = 350 - 100 - 20 = 230 and mode 2 gives x = 350 +
        /// 100 + 20 = 470. Other modes keep the current location.
        /// </summary>
        private void horizonButton(int _mode, Button _button, Button _base, Size _space)
        {
            try
            {
                int w = _button.Size.Width, h = _button.Size.Height;
                int x = _button.Location.X, y = _button.Location.Y;
                switch (_mode)
                {
                    case 1: // base left
                        x = _base.Location.X - w - _space.Width;
                        y = _base.Location.Y;
                        break;
                    case 2: // base right
                        x = _base.Location.X + _base.Size.Width + _space.Width;
                        y = _base.Location.Y;
                        break;
                    default:
                        break;
                }
                System.Diagnostics.Trace.WriteLine("TRACE: CalibrationPanelForm::horizonButton() mode=" + _mode.ToString() + " label x,y,w,h= " + _button.Location.X.ToString().PadLeft(5, ' ') + "," + _button.Location.Y.ToString().PadLeft(5, ' ') + "," + _button.Size.Width.ToString().PadLeft(5, ' ') + "," + _button.Size.Height.ToString().PadLeft(5, ' ') + " new x,y,w,h= " + x.ToString().PadLeft(5, ' ') + "," + y.ToString().PadLeft(5, ' ') + "," + w.ToString().PadLeft(5, ' ') + "," + h.ToString().PadLeft(5, ' '));
                _button.Location = new Point(x, y);
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: CalibrationPanelForm::horizonButton()");
            }
        }

        /// <summary>
        /// Applies the caller's position and size, stretches pictureBox1 over the whole client
        /// area, and lays out the controls as a chain. MouseMappingLabel sits above centre,
        /// MouseDeviceLabel 30 pixels below it, MouseDeviceNameLabel directly beneath that, and the
        /// button row 30 pixels below the name label. The order matters because each step reads the
        /// location just given to its base.
        /// </summary>
        private void monPanelForm_Load(object sender, EventArgs e)
        {
            //初期化処理
            DesktopLocation = new System.Drawing.Point(FormX, FormY);
            this.ClientSize = new System.Drawing.Size(FormW, FormH);
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Size = new System.Drawing.Size(FormW, FormH);
            this.CabInputLabel.Visible = false;
            this.CabConfirmtLabel.Visible = false;
            this.MouseMappingLabel.Visible = false;
            this.MouseDeviceLabel.Visible = false;
            this.MouseDeviceNameLabel.Visible = false;
            this.CabPrevConfirmtLabel.Visible = false;
            moveLabel(0, CabInputLabel, null);
            moveLabel(0, CabConfirmtLabel, null);
            moveLabel(1, MouseMappingLabel, null);
            moveLabel(2, MouseDeviceLabel, MouseMappingLabel);
            moveLabel(3, MouseDeviceNameLabel, MouseDeviceLabel);
            moveLabel(0, CabPrevConfirmtLabel, null);
            this.NextBtn.Visible = false;
            this.CancelBtn.Visible = false;
            this.ResetBtn.Visible = false;
            // With CabPanelEnterBtnOnly, Next is the centred button (Reset to its left, Cancel to
            // its right), so the only button those screens show sits in the middle. Otherwise
            // Cancel is centred, with Next to its left and Reset to its right.
            if (this.CabPanelEnterBtnOnly)
            {
                moveButton(2, NextBtn, this.MouseDeviceNameLabel.Location, this.MouseDeviceNameLabel.Size);
                horizonButton(1, ResetBtn, NextBtn, new Size(20, 20));
                horizonButton(2, CancelBtn, NextBtn, new Size(20, 20));
            }
            else
            {
                moveButton(2, this.CancelBtn, this.MouseDeviceNameLabel.Location, this.MouseDeviceNameLabel.Size);
                horizonButton(1, this.NextBtn, this.CancelBtn, new Size(20, 20));
                horizonButton(2, this.ResetBtn, this.CancelBtn, new Size(20, 20));
            }
            // Hands this form's window handle to PanelRI. After this, WndProc passes messages to
            // PanelRI whenever the form is visible.
            PanelRI.RawInputEntry(Handle);
        }

        /// <summary>
        /// Cancels every close request, from the user or from code, while PanelActive is true.
        /// Callers must clear PanelActive before Close can succeed.
        /// </summary>
        private void monPanelForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Trace.WriteLine("monPanelForm_FormClosing: ");
            if (PanelActive)
            {
                Trace.WriteLine("monPanelForm_FormClosing: PanelActive");
                e.Cancel = true;
            }
        }

        private void monPanelForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Trace.WriteLine("monPanelForm_FormClosed: ");
        }

        private void monPanelForm_Paint(object _sender, PaintEventArgs _e)
        {
        }
        /// <summary>
        /// The event is copied to a local first, so a subscriber removed between the null check and
        /// the call cannot lead to a null invoke. e.Graphics is valid only during this paint, so
        /// subscribers must not keep it.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            EventHandler<CalibrationPanelPaintEvent> monitorPaint = EVH_PanelPaint;
            if (monitorPaint != null)
            {
                CalibrationPanelPaintEvent eventArgs = new CalibrationPanelPaintEvent(e.Graphics);
                monitorPaint(this, eventArgs);
            }
        }

        /// <summary>
        /// Only left-button presses on the form itself are traced; presses on child controls raise
        /// their own events instead.
        /// </summary>
        private void monPanelForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            Trace.WriteLine("MouseDown: " + e.X.ToString() + "," + e.Y.ToString());
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void NextBtn_Click(object sender, EventArgs e)
        {
            EventHandler<EventArgs> raiseEvent = EVH_UserNext;
            if (raiseEvent != null)
            {
                raiseEvent(this, e);
            }
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            EventHandler<EventArgs> raiseEvent = EVH_UserCancel;
            if (raiseEvent != null)
            {
                raiseEvent(this, e);
            }
        }

        private void ResetBtn_Click(object sender, EventArgs e)
        {
            EventHandler<EventArgs> raiseEvent = EVH_UserReset;
            if (raiseEvent != null)
            {
                raiseEvent(this, e);
            }
        }

        /// <summary>
        /// Raises PanelRawInput's events again with this form as the sender, so subscribers see the
        /// panel rather than PanelRI. The keyboard and HID relays below follow the same local-copy
        /// pattern.
        /// </summary>
        public void OnRawInputMouse(object _sender, CalibrationRawInputMouseEvent _e)
        {
            EventHandler<CalibrationRawInputMouseEvent> raiseEvent = EVH_RawInputMouse;
            if (raiseEvent != null)
            {
                raiseEvent(this, _e);
            }
        }

        public void OnRawInputKeyboard(object _sender, CalibrationRawInputKeyboardEvent _e)
        {
            EventHandler<CalibrationRawInputKeyboardEvent> raiseEvent = EVH_RawInputKeyboard;
            if (raiseEvent != null)
            {
                raiseEvent(this, _e);
            }
        }

        public void OnRawInputHid(object _sender, CalibrationRawInputHidEvent _e)
        {
            EventHandler<CalibrationRawInputHidEvent> raiseEvent = EVH_RawInputHid;
            if (raiseEvent != null)
            {
                raiseEvent(this, _e);
            }
        }

        /// <summary>
        /// Passes each message to PanelRI only while the form is visible, so input that arrives
        /// while the panel is hidden is not reported. An exception from PanelRI is caught and
        /// traced, so base.WndProc still runs and the window keeps handling its messages.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {
                if (this.Visible)
                {
                    PanelRI.RawInputProc(ref m);
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: monPanelForm::WndProc ");
            }
            base.WndProc(ref m);
        }

    }
}
