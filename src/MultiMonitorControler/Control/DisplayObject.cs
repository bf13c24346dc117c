/*
 * Draws one monitor as a scaled picture on a PanelDisplay, with an ID label whose text and font
 * size depend on the mirror mode and the registration state. mirrorLR selects the mode: 1 is the
 * left half, 2 the right half, 3 a mirrored pair, and other values a single display. The mode
 * picks the image in the constructor, the geometry in DisplayRect, and the label in TpIDUpdate and
 * MakeTpIDStr. Setting TpID or TpIDNew computes strTpID and emSize, then stores the ID.
 * DisplayRect should be set before TpID, because the label is centered on the control's current
 * size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MultiMonitorControler.Control
{
    public class DisplayObject : PictureBox
    {
        /// <summary>
        /// Owner panel; its Rate and its MinX/MaxX/MinY/MaxY bounds drive all the size and position
        /// math in DisplayRect.
        /// </summary>
        private PanelDisplay panel = null;
        private Unmanaged.UnmanagedControler.DISPLAY_DEVICE displayInfo;
        private Unmanaged.UnmanagedControler.RECT displayRect;
        private Unmanaged.UnmanagedControler.PHYSICAL_MONITOR physicalMonitor;
        private Unmanaged.UnmanagedControler.DIGIMON_INFO digimonInfo;
        public Label lblID = new Label();

        private bool devInfoHit;
        private int tpID;

        /// <summary>
        /// LR is the mirror mode; L and R are the left and right monitor IDs shown in mode 3.
        /// </summary>
        public DisplayObject(PanelDisplay panel, int LR, int L, int R)
        {
            mirrorLR = LR;
            moniL = L;
            moniR = R;

            this.SizeMode = PictureBoxSizeMode.StretchImage;
            this.panel = panel;
            this.Parent = panel;

            // 画像ファイルを読み込む
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            string resName = "MultiMonitorControler.Resources.display.png";

            // Only modes 1, 2 and 3 swap the embedded image. It is chosen once, so changing
            // mirrorLR later does not reload it.
            if (1 == mirrorLR)
            {
                resName = "MultiMonitorControler.Resources.display_left.png";
            }
            if (2 == mirrorLR)
            {
                resName = "MultiMonitorControler.Resources.display_right.png";
            }
            // Left/Right以外　= LCD/CRTミラー
            if (3 == mirrorLR)
            {
                resName = "MultiMonitorControler.Resources.display_mirr.png";
            }
            System.IO.Stream stream = asm.GetManifestResourceStream(resName);
            this.Image = new Bitmap(stream);

            // ｐｊｔファイル内のTPnameを格納するフィールドの初期化
            TPNames = "";
        }

        #region 画面情報
        public int mirrorLR { get; set; }
        public int moniL { get; set; }
        public int moniR { get; set; }
        public Unmanaged.UnmanagedControler.DISPLAY_DEVICE DisplayInfo
        {
            get
            {
                return displayInfo;
            }
            set
            {
                displayInfo = value;
            }
        }

        public Unmanaged.UnmanagedControler.RECT DisplayRect
        {
            get
            {
                return displayRect;
            }
            set
            {
                // Desktop pixels are divided by the panel's Rate, e.g. a 1920x1080 rectangle at
                // Rate 10 becomes 192x108. Rate is read on each set, so after Rate changes
                // DisplayRect has to be set again.
                double rate = panel.Rate;
                // 高さ
                this.Height =
                    (int)((value.bottom - value.top) /
                        rate);
                // 幅
                this.Width =
                    (int)((value.right - value.left) /
                        rate);

                // 位置
                double centerX = (panel.MaxX + panel.MinX) / 2;
                double centerY = (panel.MaxY + panel.MinY) / 2;
                // Positions are measured from the center of the panel's desktop bounds and mapped
                // onto the panel's center. With MinX 0 and MaxX 3840 (centerX 1920), panel width
                // 400, left 0 and Rate 10: Left = 200 - 1920/10 = 8.
                this.Left = (int)(
                    this.panel.Width / 2 -
                    (centerX - value.left) / (rate));
                this.Top = (int)(
                    this.panel.Height / 2 -
                    (centerY - value.top) / (rate));

                // Half modes share one rectangle: mode 1 keeps the left half, while mode 2 halves
                // the width and shifts right by it. So 192 wide at Left 8 becomes 96 wide at Left
                // 104. Height is never halved.
                if (1 == mirrorLR)
                {
                    this.Width = this.Width / 2;
                }
                else if (2 == mirrorLR)
                {
                    this.Width = this.Width / 2;
                    this.Left += this.Width;
                }

                displayRect = value;
            }
        }

        public Unmanaged.UnmanagedControler.PHYSICAL_MONITOR PhysicalMonitor
        {
            get
            {
                return physicalMonitor;
            }
            set
            {
                physicalMonitor = value;
            }
        }

        public Unmanaged.UnmanagedControler.DIGIMON_INFO DigimonInfo
        {
            get
            {
                return (digimonInfo);
            }
            set
            {
                digimonInfo = value;
            }
        }

        public string DevService_Key { get; set; }
        public string DevService_RegFile { get; set; }
        public string DevService_Port { get; set; }
        public int DevService_MoniID { get; set; }
        public bool DevService_Entry { get; set; }
        public bool DevRestart { get; set; }
        public int EntryNo { get; set; }

        /// <summary>
        /// Used by MakeTpIDStr: if DevService_Entry or DevInfoHit is false, the label reads as not
        /// set whatever the ID is.
        /// </summary>
        public bool DevInfoHit { get { return (devInfoHit); } set { devInfoHit = value; } }

        /// <summary>
        /// pjtに登録してある「TP名」の文字列を保持する
        /// この文字列はTPIDを決める際のフォームに表示させるもので、
        /// pjt-dprファイルのTP名表示に関係するものである
        /// もとはDisplayInfo.DeviceStringを返していたが、
        /// 機種によっては、モニタ２つがRegistoryKeyの
        /// Description/DeviceDesc上は同じ値になっており、
        /// 区別がつかない状態だったので、「TP名」を新たに
        /// TouchPanelInfoからひっぱってきて、フィールドに
        /// 格納させる仕組みを作った
        /// </summary>
        public string TPNames { get; set; }

        /// <summary>
        /// Write-only; passes updMode true, which in mirror mode 3 also copies the ID into moniL
        /// and moniR before the text is built.
        /// </summary>
        public int TpIDNew
        {
            set
            {
                this.TpIDUpdate(value, true);
            }
        }
        public int TpID
        {
            get { return (tpID); }
            set
            {
                TpIDUpdate(value, false);
            }
        }
        /// <summary>
        /// Builds strTpID and emSize first, because the font below uses the emSize that MakeTpIDStr
        /// just chose. It then sizes and centers the label, briefly shows it, and finally stores
        /// val in tpID.
        /// </summary>
        private void TpIDUpdate(int val, bool updMode)
        {
            strTpID = MakeTpIDStr(val, updMode);

            // TP ID 表示
            lblID.Text = (" ");

            // サイズ指定
            if ((1 == mirrorLR) || (2 == mirrorLR))
            {
                lblID.Width = 60;
            }
            else if (3 == mirrorLR)
            {
                lblID.Width = 120;
            }
            else
            {
                lblID.Width = 90;
            }
            // Label width follows the mode: 60 for a half, 120 for the mirrored pair, 90 for a
            // single display; height is always 30.
            lblID.Height = 30;

            // 移動
            lblID.Left = this.Width / 2 - lblID.Width / 2;
            // Centering uses this control's current size, e.g. Width 192, Height 108 and a 90x30
            // label give Left 51, Top 39.
            lblID.Top = this.Height / 2 - lblID.Height / 2;
            lblID.Parent = this;
            lblID.BackColor = Color.Transparent;
            lblID.TextAlign = ContentAlignment.MiddleCenter;
            lblID.Font = new Font(lblID.Font.FontFamily, emSize, FontStyle.Bold);

            // 一瞬表示してアイコン更新をかける。アイコン更新のタイミングのズレを回避するため。
            lblID.Show();
            // DoEvents pumps pending window messages while the label is visible, so the repaint
            // happens before it is hidden again.
            Application.DoEvents();
            lblID.Hide();

            // 更新
            tpID = val;
        }

        public string RegFName { get; set; }
        public float emSize { get; set; }
        public string strTpID { get; set; }
        /// <summary>
        /// Returns the label text and, as a side effect, sets emSize: 10 by default, 14 for half
        /// and mirror modes, 18 for a plain numeric ID. Checks run in a fixed order and the first
        /// match wins: mirror mode, missing touch instance, no DevService entry, no device hit, ID
        /// not above zero, then the ID itself.
        /// </summary>
        public string MakeTpIDStr(int newID, bool updMode)
        {
            emSize = 10.0F;

            if (3 == mirrorLR)
            {
                emSize = 14.0F;
                if (updMode)
                {
                    moniL = newID;
                    moniR = newID;
                }
                string str = "";
                // Each side shows "<id>" when positive and the not-set text otherwise; e.g. moniL
                // 2 and moniR 0 give "<2>", five spaces, then the not-set text.
                if (0 < moniL)
                {
                    str += ("<") + (moniL.ToString()) + (">");
                }
                else
                    str += Properties.Resources.PICT_LR_NotSet;
                str += ("     ");
                if (0 < moniR)
                {
                    str += ("<") + moniR.ToString() + (">");
                }
                else
                    str += Properties.Resources.PICT_LR_NotSet;
                return str;
            }

            // TP 未設定
            if (0 == digimonInfo.touchInst.Length)
            {
                if ((1 == mirrorLR) || (2 == mirrorLR))
                {
                    emSize = 14.0F;
                    return (Properties.Resources.PICT_LR_TouchUnconfigured);
                }
                else if (3 == mirrorLR)
                {
                    emSize = 14.0F;
                    return (Properties.Resources.PICT_LR_TouchUnconfigured);
                }
                return (Properties.Resources.PICT_TouchUnconfigured);
            }
            // mirror 未接続
            if (false == DevService_Entry)
            {
                if ((1 == mirrorLR) || (2 == mirrorLR))
                {
                    emSize = 14.0F;
                    return (Properties.Resources.PICT_LR_NotSet);
                }
                else if (3 == mirrorLR)
                {
                    emSize = 14.0F;
                }
                return (Properties.Resources.PICT_NotSet);
            }

            if (false == DevInfoHit)
            {
                if ((1 == mirrorLR) || (2 == mirrorLR))
                {
                    emSize = 14.0F;
                    return (Properties.Resources.PICT_LR_NotSet);
                }
                else if (3 == mirrorLR)
                {
                    emSize = 14.0F;
                }
                return (Properties.Resources.PICT_NotSet);
            }

        // IDが未設定
            if (0 >= newID)
            {
                if ((1 == mirrorLR) || (2 == mirrorLR))
                {
                    emSize = 14.0F;
                    return (Properties.Resources.PICT_LR_NotSet);
                }
                else if (3 == mirrorLR)
                {
                    emSize = 14.0F;
                }

                return (Properties.Resources.PICT_NotSet);
            }
            else
            {
                // Half modes wrap the ID in angle brackets at 14 points, e.g. 5 gives "<5>".
                if ((1 == mirrorLR) || (2 == mirrorLR))
                {
                    emSize = 14.0F;
                    return ("<") + newID.ToString() + (">");
                }
                else if (3 == mirrorLR)
                {
                    emSize = 14.0F;
                }

            }
            // Reached only by modes other than 1, 2 and 3, so a plain ID such as 5 is shown as "5"
            // at 18 points.
            emSize = 18.0F;
            return (newID.ToString());
        }

        private void onClick(object sender, EventArgs e)
        {
        }

        private void onMouseDown(object sender, MouseEventArgs e)
        {
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DisplayObject));
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // DisplayObject
            // 
            this.Image = ((System.Drawing.Image)(resources.GetObject("$this.Image")));
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }

}
