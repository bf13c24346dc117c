/*
 * Runs a four-point touch calibration session and a device-mapping session on two panel forms, and
 * turns raw mouse, keyboard and HID input into saved raw touch points. The constructor builds the
 * mark, area, save and sample-buffer helpers and wires both panels' paint, raw-input and button
 * events to the same handlers. Each On* handler first checks PanelVisible and PanelActive, then
 * routes by MappingMode, ConfirmTouchPointImage and MouseInputMode. In calibration, samples are
 * buffered while a touch is held inside the current mark's area and reduced to one point on
 * release. That point may be snapped to the ideal mark centre before it is saved, and MarkNo then
 * advances until the last mark sets FormNext and deactivates the panel. Panel button clicks are
 * replayed as synthetic key events, deferred while a raw-input handler is running.
 */
#define TRACE

namespace Calibration.CabInfo
{
    using System;
    using System.Drawing;

    using MultiMonitorControler;
    using Diag = System.Diagnostics;
    using Keys = System.Windows.Forms.Keys;
    using Properties = MultiMonitorControler.Properties;

    /// <summary>
    /// Keeps the session state in MarkNo, the mode flags and the helper objects, all shared by the
    /// paint and input handlers. The two panels share one set of handlers, so the mode flags alone
    /// decide which behaviour an event gets.
    /// </summary>
    internal class CalibrationInfo
    {
        // GDI/GDI+キャプチャの時 ---
        private Calibration.CabInfo.Panel.CalibrationPanelForm CabPanel;
        /// <summary>
        /// Holds the form geometry, the raw range and the mark rectangles; the FormX/Y/W/H and
        /// RawMax getters read their values back from here.
        /// </summary>
        private Calibration.CabInfo.Mark.CalibrationTouchMark CabTouchM;
        /// <summary>
        /// Per-mark raw acceptance rectangles used by RawAreaJudge when CabInputAreaType is not 1;
        /// it receives RawMaxW/H together with CabTouchM.
        /// </summary>
        private Calibration.CabInfo.Data.CalibrationRawArea CabRawA;
        /// <summary>
        /// Stores the saved raw point for each mark, both orientation values and the mouse-input
        /// flag behind the public properties.
        /// </summary>
        private Calibration.CabInfo.Data.CalibrationSaveData CabSave;
        /// <summary>
        /// Sample buffer filled while a touch is held inside the mark area; MakeSaveRawData reduces
        /// it to one point.
        /// </summary>
        private Calibration.CabInfo.Data.CalibrationRawDataBuff CabRawDB;
        /// <summary>
        /// Sizes the helpers, but getCorrection, getCorrectionOriginal, getIdeal and the correction
        /// tests read marks 0 to 3 directly into 8-element arrays, so those must change too if this
        /// count changes.
        /// </summary>
        private int MarkMax = 4;    // マーカーの数(MarkMax = 4)
        // GDI/GDI+キャプチャの時 ---
        private Calibration.CabInfo.Panel.CalibrationPanelForm MapPanel;
        /// <summary>
        /// Counts consecutive left-button-down clicks from the same mapping target device.
        /// </summary>
        private int MappingTouchHitCnt;     // 同一時にチェックを行う回数
        /// <summary>
        /// -1 means no previous hit; it is reset by PanelShow in mapping mode and by any click from
        /// a device that is not a target.
        /// </summary>
        private int MappingTouchPreHit = -1;     // 前回の結果
        /// <summary>
        /// With a value of 2, a device must be clicked twice in a row before it is flagged in
        /// MappingTouchList.
        /// </summary>
        private int MappingTouchMax = 2;    // 連続ヒットチェック最大数
        /// <summary>
        /// Backing store for MouseScaleLTRB. It stays null until the setter runs, and both
        /// accessors trace indices 0 to 3, so the array needs at least four elements.
        /// </summary>
        private ushort[] usMouseScaleLTRB;
        /// <summary>
        /// True from a left-button-down on the touch device in mouse mode until the matching up or
        /// a reset; it is passed as touchDown to CalibrationModeProc.
        /// </summary>
        private bool CabMouseLeftButtonDown;
        /// <summary>
        /// Last in-form pixel position, reused when a button-up lands outside the form so that the
        /// release is still processed.
        /// </summary>
        private float CabMouseLastScX;
        private float CabMouseLastScY;
        /// <summary>
        /// Backs the side-effecting CabMouseDummyIdCnt getter.
        /// </summary>
        private int CabMouseDummyIdCntValue;

        /// <summary>
        /// Disposes both panel forms; the fields keep their references and the handlers stay
        /// registered afterwards.
        /// </summary>
        public void Close()
        {
            // キャプチャの終了 ---
            if (CabPanel != null)
            {
                CabPanel.Dispose();
            }
            if (MapPanel != null)
            {
                MapPanel.Dispose();
            }
        }

        // 基本関数 --------------------------------------------------
        /// <summary>
        /// コンストラクタ:
        /// </summary>
        public CalibrationInfo()
        {
            //
            // コンストラクタ
            //
            try
            {
                // Busy is false and the deferred-key counts are zero, so the first panel button
                // event is dispatched at once rather than queued.
                this.EVBusy = false;
                this.EVCntUserNext = 0;
                this.EVCntUserCancel = 0;
                this.EVCntUserReset = 0;
                // Set again before the helpers are built, since each of them is sized from it.
                MarkMax = 4;

                // キャリブレーションパネルの初期化 ---
                CabPanel = new Calibration.CabInfo.Panel.CalibrationPanelForm();
                CabTouchM = new Calibration.CabInfo.Mark.CalibrationTouchMark(MarkMax);
                CabRawA = new Calibration.CabInfo.Data.CalibrationRawArea(MarkMax);
                CabSave = new Calibration.CabInfo.Data.CalibrationSaveData(MarkMax);
                CabRawDB = new Calibration.CabInfo.Data.CalibrationRawDataBuff();

                // マッピングパネルの初期化 ---
                MapPanel = new Calibration.CabInfo.Panel.CalibrationPanelForm();

                // The property setters from here on write through to CabTouchM, CabPanel, MapPanel
                // and CabRawA, so they must run after those objects are created. If any of them
                // threw, the catch below would only trace, leaving the instance partly built.
                this.DisplayDevName = string.Empty;
                this.FormNext = false;
                this.PanelVisible = false;
                this.ConfirmTouchPointImage = false;
                this.FormX = 0;
                this.FormY = 0;
                // Default form size of 800x600 pixels; it is pushed to the mark helper and to both
                // panels.
                this.FormW = 800;   // デフォ:800
                this.FormH = 600;   // デフォ:600
                // Raw touch range of 0..32767 on both axes, shared by CabTouchM and CabRawA. Every
                // pixel-to-raw conversion here scales by RawMax / Form size.
                this.RawMaxW = 0x7fff; // 0x7fff(32767)
                this.RawMaxH = 0x7fff; // 0x7fff(32767)
                this.RawPointX = 500.0f;
                this.RawPointY = 500.0f;

                // Events go down the HID path until MouseInputMode is set. The 65535 maxima match
                // the 0..65535 span of absolute raw mouse coordinates, which CabMouseAreaCheck
                // scales to screen pixels.
                this.MouseInputMode = false;
                this.MouseMaxW = 65535;
                this.MouseMaxH = 65535;

                // パネルイベントハンドラを登録する ---
                CabPanel.EVH_PanelPaint += new System.EventHandler<Calibration.CabInfo.Panel.CalibrationPanelPaintEvent>(this.OnPanelPaint);
                // The mapping panel below gets the same handlers, so one method body serves both
                // forms and branches on MappingMode.
                CabPanel.EVH_RawInputMouse += new System.EventHandler<Calibration.CabInfo.Panel.CalibrationRawInputMouseEvent>(this.OnRawInputMouse);
                CabPanel.EVH_RawInputKeyboard += new System.EventHandler<Calibration.CabInfo.Panel.CalibrationRawInputKeyboardEvent>(this.OnRawInputKeyboard);
                CabPanel.EVH_RawInputHid += new System.EventHandler<Calibration.CabInfo.Panel.CalibrationRawInputHidEvent>(this.OnRawInputHid);
                CabPanel.EVH_UserNext += new System.EventHandler<EventArgs>(this.OnUserNext);
                CabPanel.EVH_UserCancel += new System.EventHandler<EventArgs>(this.OnUserCancel);
                CabPanel.EVH_UserReset += new System.EventHandler<EventArgs>(this.OnUserReset);

                // ⑤Mousing mappingの表示とメイン処理 --- ---
                MappingTargetNum = 0;
                // One-element placeholders. A caller that raises MappingTargetNum must also supply
                // these three arrays with at least that many entries, because
                // MappingModeOnRawInputMouse indexes all of them up to MappingTargetNum - 1.
                MappingTargetList = new string[1];
                MappingTargetList[0] = "";
                MappingTargetDevNameList = new string[1];
                MappingTargetDevNameList[0] = "";
                MappingTouchList = new int[1];
                MappingTouchList[0] = 0;

                // パネルイベントハンドラを登録する ---
                MapPanel.EVH_PanelPaint += new System.EventHandler<Calibration.CabInfo.Panel.CalibrationPanelPaintEvent>(this.OnPanelPaint);
                MapPanel.EVH_RawInputMouse += new System.EventHandler<Calibration.CabInfo.Panel.CalibrationRawInputMouseEvent>(this.OnRawInputMouse);
                MapPanel.EVH_RawInputKeyboard += new System.EventHandler<Calibration.CabInfo.Panel.CalibrationRawInputKeyboardEvent>(this.OnRawInputKeyboard);
                MapPanel.EVH_RawInputHid += new System.EventHandler<Calibration.CabInfo.Panel.CalibrationRawInputHidEvent>(this.OnRawInputHid);
                MapPanel.EVH_UserNext += new System.EventHandler<EventArgs>(this.OnUserNext);
                MapPanel.EVH_UserCancel += new System.EventHandler<EventArgs>(this.OnUserCancel);
                MapPanel.EVH_UserReset += new System.EventHandler<EventArgs>(this.OnUserReset);
            }
            catch
            {
                // A failure anywhere in construction is only traced; the instance is returned with
                // whatever fields were set before the exception.
                Diag.Trace.WriteLine("CATCH: CalibrationInfo::CalibrationInfo()");
            }
        }

        // 外部関数を使用するため、周辺プロパティ、パブリック変数を定義する。 --------
        #region 外部関数を使用するため、周辺プロパティ、パブリック変数を定義する。
        // ⑤Mousing mappingの表示とメイン処理 --- ---
        public int MappingTargetNum
        {
            get;
            set;
        }

        /// <summary>
        /// Device symbol names matched against the raw mouse event's inputDevName through
        /// CompareSymbolName.
        /// </summary>
        public string[] MappingTargetList
        {
            get;
            set;
        }

        /// <summary>
        /// Display names parallel to MappingTargetList by index; flagged entries are joined into
        /// the text shown on the mapping panel.
        /// </summary>
        public string[] MappingTargetDevNameList
        {
            get;
            set;
        }

        /// <summary>
        /// Per-target flag set to 1 once a device has been confirmed by consecutive clicks. Only
        /// the constructor clears entries, so anything resetting between sessions has to assign a
        /// new array.
        /// </summary>
        public int[] MappingTouchList
        {
            get;
            set;
        }

        /// <summary>
        /// True while a raw-input handler runs; button events arriving then are counted in the
        /// EVCnt properties and replayed later.
        /// </summary>
        private bool EVBusy { get; set; }
        /// <summary>
        /// Number of deferred Return, Escape and Space button events, each replayed at most once by
        /// DummyRawInputKeyboardCall.
        /// </summary>
        private int EVCntUserNext { get; set; }
        private int EVCntUserCancel { get; set; }
        private int EVCntUserReset { get; set; }

        public int OrientationMonitor
        {
            // The case labels read 0 as normal, 1 as 90 right, 2 as 180 inverted and 3 as 270
            // left. The touch-point drawing rotates by this monitor value.
            get { return CabSave.OrientationMonitor; }
            set { CabSave.OrientationMonitor = value; }
        }

        public int OrientationDriver
        {
            // Pixel-to-raw mouse conversion and the correction test rotations use this driver
            // value instead of OrientationMonitor.
            get { return CabSave.OrientationDriver; }
            set { CabSave.OrientationDriver = value; }
        }

        public int FormX
        {
            // The setter fans the value out to the mark helper and both panels, while the getter
            // reads only CabTouchM, so the three objects agree only when set through here.
            get { return CabTouchM.FormX; }
            set
            {
                CabTouchM.FormX = value;
                CabPanel.FormX = value;
                MapPanel.FormX = value;
            }
        }

        public int FormY
        {
            get { return CabTouchM.FormY; }
            set
            {
                CabTouchM.FormY = value;
                CabPanel.FormY = value;
                MapPanel.FormY = value;
            }
        }

        public int FormW
        {
            get { return CabTouchM.FormW; }
            set
            {
                CabTouchM.FormW = value;
                CabPanel.FormW = value;
                MapPanel.FormW = value;
            }
        }

        public int FormH
        {
            get { return CabTouchM.FormH; }
            set
            {
                CabTouchM.FormH = value;
                CabPanel.FormH = value;
                MapPanel.FormH = value;
            }
        }

        public float RawMaxW
        {
            // The float raw range is used as a divisor ratio (RawMaxW / FormW) in every pixel/raw
            // conversion below.
            get { return CabTouchM.RawMaxW; }
            set
            {
                CabTouchM.RawMaxW = value;
                CabRawA.RawMaxW = value;
            }
        }

        public float RawMaxH
        {
            get { return CabTouchM.RawMaxH; }
            set
            {
                CabTouchM.RawMaxH = value;
                CabRawA.RawMaxH = value;
            }
        }

        public float RawPointX
        {
            // Only forwarded to CabTouchM; nothing else here reads RawPointX.
            get { return CabTouchM.RawPointX; }
            set { CabTouchM.RawPointX = value; }
        }

        public float RawPointY
        {
            get { return CabTouchM.RawPointY; }
            set { CabTouchM.RawPointY = value; }
        }

        public bool MouseInputMode
        {
            // Chooses between the mouse path (OnRawInputMouse) and the HID path (OnRawInputHid);
            // the HID handler ignores events while this is true.
            get { return CabSave.MouseInputMode; }
            set { CabSave.MouseInputMode = value; }
        }

        public int MouseMaxW { get; set; }
        public int MouseMaxH { get; set; }
        /// <summary>
        /// Screen rectangle onto which the 0..MouseMax absolute range maps. For MouseAreaW 1920 and
        /// MouseAreaX 0, a LastX of 32768 becomes 32768 / (65535 / 1920) ≈ 960 pixels.
        /// </summary>
        public int MouseAreaX { get; set; }
        public int MouseAreaY { get; set; }
        public int MouseAreaW { get; set; }
        public int MouseAreaH { get; set; }

        public bool MarkMode
        {
            get { return CabTouchM.MarkMode; }
            set { CabTouchM.MarkMode = value; }
        }

        public float MarkOffset
        {
            get { return CabTouchM.MarkOffset; }
            set { CabTouchM.MarkOffset = value; }
        }

        public float MarkLineWidth
        {
            get { return CabTouchM.MarkLineWidth; }
            set { CabTouchM.MarkLineWidth = value; }
        }

        public float MarkLineCrossOffset
        {
            get { return CabTouchM.MarkLineCrossOffset; }
            set { CabTouchM.MarkLineCrossOffset = value; }
        }

        public bool PanelVisible
        {
            // Reads true if either panel is visible. The setter copies CabPanel's resulting value
            // to MapPanel so both forms end up with the same flag.
            get { return CabPanel.PanelVisible || MapPanel.PanelVisible; }
            set
            {
                CabPanel.PanelVisible = value;
                MapPanel.PanelVisible = CabPanel.PanelVisible;
            }
        }

        public bool PanelActive
        {
            get { return CabPanel.PanelActive || MapPanel.PanelActive; }
            set
            {
                // Besides syncing both panels, this setter clears the deferred Next and Cancel
                // counts, so queued presses are dropped when the active state changes. The Reset
                // count is not cleared here.
                CabPanel.PanelActive = value;
                MapPanel.PanelActive = CabPanel.PanelActive;
                EVCntUserNext = 0;
                EVCntUserCancel = 0;
            }
        }

        public bool UserCancel
        {
            get { return CabPanel.UserCancel || MapPanel.UserCancel; }
            set
            {
                CabPanel.UserCancel = value;
                MapPanel.UserCancel = CabPanel.UserCancel;
            }
        }

        public bool UserRetry
        {
            get { return CabPanel.UserRetry || MapPanel.UserRetry; }
            // Setting retry to true also clears the saved raw points through RawSaveReset, so the
            // session restarts from empty data.
            set
            {
                CabPanel.UserRetry = value;
                MapPanel.UserRetry = CabPanel.UserRetry;
                if (CabPanel.UserRetry)
                {
                    CabSave.RawSaveReset();
                }
            }
        }

        public bool ConfirmMode
        {
            get { return CabPanel.ConfirmMode || MapPanel.ConfirmMode; }
            set
            {
                CabPanel.ConfirmMode = value;
                MapPanel.ConfirmMode = CabPanel.ConfirmMode;
            }
        }

        public bool ConfirmTouchPointImage
        {
            get { return CabPanel.ConfirmTouchPointImage || MapPanel.ConfirmTouchPointImage; }
            set
            {
                CabPanel.ConfirmTouchPointImage = value;
                MapPanel.ConfirmTouchPointImage = CabPanel.ConfirmTouchPointImage;
            }
        }

        public string DisplayDevName { get; set; }
        public string MonitorDevName { get; set; }
        public string RegKey { get; set; }
        public string TouchDeviceSymbol { get; set; }
        public bool FormNext { get; set; }
        public int MarkNo { get; set; }
        public int MarkDrawNo { get; set; }
        public bool MappingMode { get; set; }

        /// <summary>
        /// Packs the four saved raw points as X,Y pairs in mark order 0..3 into 8 values, the same
        /// layout as getIdeal, so index k in one pairs with index k in the other.
        /// </summary>
        public ushort[] getCorrection
        {
            get
            {
                ushort[] cabSP = new ushort[8];
                ushort[] cabSPr = new ushort[8];

                int idx = 0;
                int no0r = 0;
                int no1r = 1;
                int no2r = 2;
                int no3r = 3;

                cabSP[idx] = (ushort)this.GetSaveRawDataX(no0r);
                idx++;
                cabSP[idx] = (ushort)this.GetSaveRawDataY(no0r);
                idx++;

                cabSP[idx] = (ushort)this.GetSaveRawDataX(no1r);
                idx++;
                cabSP[idx] = (ushort)this.GetSaveRawDataY(no1r);
                idx++;

                cabSP[idx] = (ushort)this.GetSaveRawDataX(no2r);
                idx++;
                cabSP[idx] = (ushort)this.GetSaveRawDataY(no2r);
                idx++;

                cabSP[idx] = (ushort)this.GetSaveRawDataX(no3r);
                idx++;
                cabSP[idx] = (ushort)this.GetSaveRawDataY(no3r);
                idx++;

                // Mode 1 or 2 replaces the measured values with a rotated variant built against
                // getIdeal; any other non-zero value is only traced and leaves the values
                // unchanged.
                if (Properties.Settings.Default.TestCorrectionRotationMode != 0)
                {
                    Diag.Trace.WriteLine("TRACE: CalibrationInfo::getCorrection() TestCorrectionRotationMode="+ Properties.Settings.Default.TestCorrectionRotationMode.ToString());
                    if (1 == Properties.Settings.Default.TestCorrectionRotationMode)
                    {
                        cabSP = this.getCorrectionTest1(this.getIdeal, cabSP);
                    }
                    if (2 == Properties.Settings.Default.TestCorrectionRotationMode)
                    {
                        cabSP = this.getCorrectionTest2(this.getIdeal, cabSP);
                    }
                }

                // Copies the pairs into the returned array and traces each one in decimal and
                // 4-digit hex.
                for (int k = 0; k < 8; k += 2)
                {
                    cabSPr[k + 0] = cabSP[k + 0];
                    cabSPr[k + 1] = cabSP[k + 1];
                    Diag.Trace.WriteLine(
                        "TRACE: CalibrationInfo::getCorrection (ushort x,y)= "
                        + cabSPr[k + 0].ToString().PadLeft(5) + " " + cabSPr[k + 1].ToString().PadLeft(5)
                        + " (ushort hex x,y)= "
                        + cabSPr[k + 0].ToString("x2").PadLeft(4, '0') + " " + cabSPr[k + 1].ToString("x2").PadLeft(4, '0')
                        );
                }
                return cabSPr;
            }
        }

        /// <summary>
        /// Same packing as getCorrection but without the TestCorrectionRotationMode step, so it
        /// always reflects the stored points.
        /// </summary>
        public ushort[] getCorrectionOriginal
        {
            get
            {
                ushort[] cabSP = new ushort[8];
                ushort[] cabSPr = new ushort[8];

                int idx = 0;
                int no0r = 0;
                int no1r = 1;
                int no2r = 2;
                int no3r = 3;

                cabSP[idx] = (ushort)this.GetSaveRawDataX(no0r);
                idx++;
                cabSP[idx] = (ushort)this.GetSaveRawDataY(no0r);
                idx++;

                cabSP[idx] = (ushort)this.GetSaveRawDataX(no1r);
                idx++;
                cabSP[idx] = (ushort)this.GetSaveRawDataY(no1r);
                idx++;

                cabSP[idx] = (ushort)this.GetSaveRawDataX(no2r);
                idx++;
                cabSP[idx] = (ushort)this.GetSaveRawDataY(no2r);
                idx++;

                cabSP[idx] = (ushort)this.GetSaveRawDataX(no3r);
                idx++;
                cabSP[idx] = (ushort)this.GetSaveRawDataY(no3r);
                idx++;

                for (int k = 0; k < 8; k += 2)
                {
                    cabSPr[k + 0] = cabSP[k + 0];
                    cabSPr[k + 1] = cabSP[k + 1];
                    Diag.Trace.WriteLine(
                        "TRACE: CalibrationInfo::getCorrectionOriginal (ushort x,y)= "
                        + cabSPr[k + 0].ToString().PadLeft(5) + " " + cabSPr[k + 1].ToString().PadLeft(5)
                        + " (ushort hex x,y)= "
                        + cabSPr[k + 0].ToString("x2").PadLeft(4, '0') + " " + cabSPr[k + 1].ToString("x2").PadLeft(4, '0')
                        );
                }
                return cabSPr;
            }
        }

        /// <summary>
        /// Takes the offset of each measured point from its ideal centre, then adds to each ideal a
        /// permuted mark's offset chosen by OrientationDriver. For orientation 1 the offset is also
        /// scaled by the form aspect: at 800x600 an offset of (30, -12) becomes (int)(30 × 1.333) =
        /// 40 and (int)(-12 × 0.75) = -9.
        /// </summary>
        private ushort[] getCorrectionTest1(ushort[] ideal, ushort[] f)
        {
            Diag.Trace.WriteLine("TEST: getCorrectionTest1()");
            ushort[] rtn = new ushort[8];
            int[] g = new int[8];

            for (int i = 0; i < 8; i += 2)
            {
                g[i + 0] = f[i + 0] - ideal[i + 0];
                g[i + 1] = f[i + 1] - ideal[i + 1];
                PointF fp = new PointF((float)this.FormW / (float)this.FormH, (float)this.FormH / (float)this.FormW);
                Point rgp = new Point(g[i + 0], g[i + 1]);
                // Only orientation 1 rescales; cases 0, 2 and 3 keep the offset as measured.
                switch (this.OrientationDriver)
                {
                    case 1:
                        rgp.X = (int)(rgp.X * fp.X);
                        rgp.Y = (int)(rgp.Y * fp.Y);
                        break;
                    case 0:
                        break;
                    case 2:
                        break;
                    case 3:
                        break;
                }
                g[i + 0] = rgp.X;
                g[i + 1] = rgp.Y;
            }
            // Each case picks which mark's offset lands on which ideal point; for 1 the marks are
            // 2,0,3,1. An orientation outside 0..3 leaves every returned value at zero.
            switch (this.OrientationDriver)
            {
                case 0:     // 0:normal.
                    rtn[0] = (ushort)(ideal[0] + g[0]); // EMT0_X
                    rtn[1] = (ushort)(ideal[1] + g[1]); // EMT0_Y
                    rtn[2] = (ushort)(ideal[2] + g[2]); // EMT1_X
                    rtn[3] = (ushort)(ideal[3] + g[3]); // EMT1_Y
                    rtn[4] = (ushort)(ideal[4] + g[4]); // EMT2_X
                    rtn[5] = (ushort)(ideal[5] + g[5]); // EMT2_Y
                    rtn[6] = (ushort)(ideal[6] + g[6]); // EMT3_X
                    rtn[7] = (ushort)(ideal[7] + g[7]); // EMT3_Y
                    break;
                case 1:     // 90:right.
                    rtn[0] = (ushort)(ideal[0] + g[4]); // EMT0_X
                    rtn[1] = (ushort)(ideal[1] + g[5]); // EMT0_Y
                    rtn[2] = (ushort)(ideal[2] + g[0]); // EMT1_X
                    rtn[3] = (ushort)(ideal[3] + g[1]); // EMT1_Y
                    rtn[4] = (ushort)(ideal[4] + g[6]); // EMT2_X
                    rtn[5] = (ushort)(ideal[5] + g[7]); // EMT2_Y
                    rtn[6] = (ushort)(ideal[6] + g[2]); // EMT3_X
                    rtn[7] = (ushort)(ideal[7] + g[3]); // EMT3_Y
                    break;
                case 2:     // 180:inverted
                    rtn[0] = (ushort)(ideal[0] + g[6]); // EMT0_X
                    rtn[1] = (ushort)(ideal[1] + g[7]); // EMT0_Y
                    rtn[2] = (ushort)(ideal[2] + g[4]); // EMT1_X
                    rtn[3] = (ushort)(ideal[3] + g[5]); // EMT1_Y
                    rtn[4] = (ushort)(ideal[4] + g[2]); // EMT2_X
                    rtn[5] = (ushort)(ideal[5] + g[3]); // EMT2_Y
                    rtn[6] = (ushort)(ideal[6] + g[0]); // EMT3_X
                    rtn[7] = (ushort)(ideal[7] + g[1]); // EMT3_Y
                    break;
                case 3:     // 270:left.
                    rtn[0] = (ushort)(ideal[0] + g[2]); // EMT0_X
                    rtn[1] = (ushort)(ideal[1] + g[3]); // EMT0_Y
                    rtn[2] = (ushort)(ideal[2] + g[6]); // EMT1_X
                    rtn[3] = (ushort)(ideal[3] + g[7]); // EMT1_Y
                    rtn[4] = (ushort)(ideal[4] + g[0]); // EMT2_X
                    rtn[5] = (ushort)(ideal[5] + g[1]); // EMT2_Y
                    rtn[6] = (ushort)(ideal[6] + g[4]); // EMT3_X
                    rtn[7] = (ushort)(ideal[7] + g[5]); // EMT3_Y
                    break;
            }
            return rtn;
        }

        /// <summary>
        /// With OrientationDriver 0, this returns a copy of the measured values. Otherwise it
        /// builds a PointRotation per mark from that mark's ideal and measured points and the form
        /// size, then applies a permuted mark's rotation to each ideal point.
        /// </summary>
        private ushort[] getCorrectionTest2(ushort[] _ideal, ushort[] _f)
        {
            Diag.Trace.WriteLine("TEST: getCorrectionTest2()");
            ushort[] rtn = new ushort[8];

            if (0 == this.OrientationDriver)     // 0:normal.
            {
                for (int i = 0; i < 8; i++)
                {
                    rtn[i] = _f[i];
                }
                return rtn;
            }
            PointF[] ideal = new PointF[4];
            ideal[0] = new PointF((float)_ideal[0], (float)_ideal[1]); // EMT0_XY
            ideal[1] = new PointF((float)_ideal[2], (float)_ideal[3]); // EMT1_XY
            ideal[2] = new PointF((float)_ideal[4], (float)_ideal[5]); // EMT2_XY
            ideal[3] = new PointF((float)_ideal[6], (float)_ideal[7]); // EMT3_XY

            PointF[] measured = new PointF[4];
            measured[0] = new PointF((float)_f[0], (float)_f[1]); // EMT0_XY
            measured[1] = new PointF((float)_f[2], (float)_f[3]); // EMT1_XY
            measured[2] = new PointF((float)_f[4], (float)_f[5]); // EMT2_XY
            measured[3] = new PointF((float)_f[6], (float)_f[7]); // EMT3_XY

            PointRotation[] rotation = new PointRotation[4];

            SizeF size = new SizeF((float)this.FormW, (float)this.FormH);
            rotation[0] = new PointRotation(0, ideal[0], measured[0], size);
            rotation[1] = new PointRotation(1, ideal[1], measured[1], size);
            rotation[2] = new PointRotation(2, ideal[2], measured[2], size);
            rotation[3] = new PointRotation(3, ideal[3], measured[3], size);

            PointF[] rotated = new PointF[4];
            // The mark permutation per orientation matches getCorrectionTest1 (1: 2,0,3,1; 2:
            // 3,2,1,0; 3: 1,3,0,2). Any other orientation leaves rotated at (0,0), so the result
            // is all zeros.
            switch (this.OrientationDriver)
            {
                case 1:     // 90:right.
                    rotated[0] = rotation[2].Rotation(0, ideal[0]); // EMT0_XY
                    rotated[1] = rotation[0].Rotation(1, ideal[1]); // EMT1_XY
                    rotated[2] = rotation[3].Rotation(2, ideal[2]); // EMT2_XY
                    rotated[3] = rotation[1].Rotation(3, ideal[3]); // EMT3_XY
                    break;
                case 2:     // 180:inverted
                    rotated[0] = rotation[3].Rotation(0, ideal[0]); // EMT0_XY
                    rotated[1] = rotation[2].Rotation(1, ideal[1]); // EMT1_XY
                    rotated[2] = rotation[1].Rotation(2, ideal[2]); // EMT2_XY
                    rotated[3] = rotation[0].Rotation(3, ideal[3]); // EMT3_XY
                    break;
                case 3:     // 270:left.
                    rotated[0] = rotation[1].Rotation(0, ideal[0]); // EMT0_XY
                    rotated[1] = rotation[3].Rotation(1, ideal[1]); // EMT1_XY
                    rotated[2] = rotation[0].Rotation(2, ideal[2]); // EMT2_XY
                    rotated[3] = rotation[2].Rotation(3, ideal[3]); // EMT3_XY
                    break;
                case 0:
                    break;
            }
            rtn[0] = (ushort)rotated[0].X; // EMT0_X
            rtn[1] = (ushort)rotated[0].Y; // EMT0_Y
            rtn[2] = (ushort)rotated[1].X; // EMT1_X
            rtn[3] = (ushort)rotated[1].Y; // EMT1_Y
            rtn[4] = (ushort)rotated[2].X; // EMT2_X
            rtn[5] = (ushort)rotated[2].Y; // EMT2_Y
            rtn[6] = (ushort)rotated[3].X; // EMT3_X
            rtn[7] = (ushort)rotated[3].Y; // EMT3_Y
            return rtn;
        }

        /// <summary>
        /// Returns the ideal mark centres in raw units from CabTouchM as X,Y pairs for marks 0..3,
        /// matching getCorrection's layout.
        /// </summary>
        public ushort[] getIdeal
        {
            get
            {
                ushort[] cabT = new ushort[8];
                ushort[] cabTr = new ushort[8];

                int idx = 0;
                int no0r = 0;
                int no1r = 1;
                int no2r = 2;
                int no3r = 3;

                cabT[idx] = (ushort)this.GetMarkRawCenterX(no0r);
                idx++;
                cabT[idx] = (ushort)this.GetMarkRawCenterY(no0r);
                idx++;

                cabT[idx] = (ushort)this.GetMarkRawCenterX(no1r);
                idx++;
                cabT[idx] = (ushort)this.GetMarkRawCenterY(no1r);
                idx++;

                cabT[idx] = (ushort)this.GetMarkRawCenterX(no2r);
                idx++;
                cabT[idx] = (ushort)this.GetMarkRawCenterY(no2r);
                idx++;

                cabT[idx] = (ushort)this.GetMarkRawCenterX(no3r);
                idx++;
                cabT[idx] = (ushort)this.GetMarkRawCenterY(no3r);
                idx++;

                for (int k = 0; k < 8; k += 2)
                {
                    cabTr[k + 0] = cabT[k + 0];
                    cabTr[k + 1] = cabT[k + 1];
                    Diag.Trace.WriteLine(
                        "TRACE: CalibrationInfo::getIdeal (ushort x,y)= "
                        + cabTr[k + 0].ToString().PadLeft(5) + " " + cabTr[k + 1].ToString().PadLeft(5)
                        + " (ushort hex x,y)= "
                        + cabTr[k + 0].ToString("x2").PadLeft(4, '0') + " " + cabTr[k + 1].ToString("x2").PadLeft(4, '0')
                        );
                }
                return cabTr;
            }
        }

        /// <summary>
        /// The getter returns the stored array itself, not a copy, so callers can alter it; it
        /// traces the four values as two pairs.
        /// </summary>
        public ushort[] MouseScaleLTRB
        {
            get
            {
                for (int k = 0; k < 4; k += 2)
                {
                    Diag.Trace.WriteLine(
                        "TRACE: CalibrationInfo::MouseScaleLTRB(get) (ushort x,y)= "
                        + usMouseScaleLTRB[k + 0].ToString().PadLeft(5) + " " + usMouseScaleLTRB[k + 1].ToString().PadLeft(5)
                        + " (ushort hex x,y)= "
                        + usMouseScaleLTRB[k + 0].ToString("x2").PadLeft(4, '0') + " " + usMouseScaleLTRB[k + 1].ToString("x2").PadLeft(4, '0')
                        );
                }
                return usMouseScaleLTRB;
            }
            set
            {
                usMouseScaleLTRB = value;
                for (int k = 0; k < 4; k += 2)
                {
                    Diag.Trace.WriteLine(
                        "TRACE: CalibrationInfo::MouseScaleLTRB(set) (ushort x,y)= "
                        + usMouseScaleLTRB[k + 0].ToString().PadLeft(5) + " " + usMouseScaleLTRB[k + 1].ToString().PadLeft(5)
                        + " (ushort hex x,y)= "
                        + usMouseScaleLTRB[k + 0].ToString("x2").PadLeft(4, '0') + " " + usMouseScaleLTRB[k + 1].ToString("x2").PadLeft(4, '0')
                        );
                }
            }
        }

        public void PanelShow()
        {
            // Mapping mode restarts hit tracking so that clicks from a previous show do not count
            // toward a confirmation.
            if (false != MappingMode)
            {
                Diag.Trace.WriteLine("TRACE: CalibrationInfo::PanelShow() MappingMode");
                MappingTouchPreHit = -1;
                MappingTouchHitCnt = 0;
                MapPanel.FormShow();
                MapPanel.MouseMappingGuidOn();
            }
            else
            {
                Diag.Trace.WriteLine("TRACE: CalibrationInfo::PanelShow()");
                // Calibration starts at mark 0 before the form is shown, so the first paint draws
                // that mark.
                MarkNoInit();
                CabPanel.FormShow();
                CabPanel.CalibrationGuidOn();
            }
            // Handlers also need PanelActive, which this method does not set; that comes from
            // PanelActive or PanelControlReset.
            this.PanelVisible = true;
        }

        public void PanelHide()
        {
            // Visibility is cleared first so input events arriving during the hide are ignored by
            // the handlers.
            this.PanelVisible = false;
            if (false != MappingMode)
            {
                Diag.Trace.WriteLine("TRACE: CalibrationInfo::PanelHide() MappingMode");
                MapPanel.FormHide();
            }
            else
            {
                Diag.Trace.WriteLine("TRACE: CalibrationInfo::PanelHide()");
                // MarkNo becomes -1, which makes RawAreaJudge, CalibrationModeProc and the mark
                // paint all do nothing.
                MarkNoClear();
                CabPanel.FormHide();
            }
        }

        public void PanelControlReset(bool _active)
        {
            this.PanelVisible = false;
            // Going through the PanelActive setter also zeroes the deferred Next and Cancel
            // counts.
            this.PanelActive = _active;
            this.UserCancel = false;
            this.UserRetry = false;
            this.FormNext = false;
        }

        /// <summary>
        /// Rebuilds the mark rectangles, raw areas and save numbering in that order. Each raw area
        /// is then tied to its save slot, and the dummy data is seeded with the current ideal
        /// centres.
        /// </summary>
        public void PanelInfoEntry()
        {
            CabTouchM.MarkRecEntry();
            CabRawA.RawAreaEntry();
            CabSave.RawSaveNoEntry();
            for (int i = 0; i < MarkMax; i++)
            {
                CabRawA.SetRawAreaNo(i, CabSave.GetSaveRawDataNoListNo(i));
            }
            CabSave.RawDummyEntry(this.getIdeal);
        }

        public void SetDirectSaveCnt(int _cnt)
        {
            // Sets the saved count directly, bypassing the sampling path used during a touch
            // session.
            CabSave.SaveCnt = _cnt;
        }

        /// <summary>
        /// Writes one stored coordinate by index without touching MarkNo. DrawCabTouchPoint and
        /// DrawCabCorrectionRectSub read these direct values when ConfirmMode is false.
        /// </summary>
        public void SetDirectSaveRawDataX(int _no, int _x)
        {
            Diag.Trace.WriteLine("TRACE: SetDirectSaveRawDataX() no=" + _no.ToString() + " val=" + _x.ToString());
            CabSave.SetDirectSaveRawDataX(_no, _x);
        }

        public void SetDirectSaveRawDataY(int _no, int _y)
        {
            Diag.Trace.WriteLine("TRACE: SetDirectSaveRawDataY() no=" + _no.ToString() + " val=" + _y.ToString());
            CabSave.SetDirectSaveRawDataY(_no, _y);
        }

        public int GetSaveCnt()
        {
            return CabSave.SaveCnt;
        }

        public int GetSaveRawDataX(int _no)
        {
            // The stored float is truncated toward zero, so 123.9 becomes 123.
            return (int)CabSave.GetSaveRawData(_no).X;
        }

        public int GetSaveRawDataY(int _no)
        {
            return (int)CabSave.GetSaveRawData(_no).Y;
        }

        public int GetMarkRawCenterX(int _no)
        {
            return (int)CabTouchM.GetMarkRawCenter(_no).X;
        }

        public int GetMarkRawCenterY(int _no)
        {
            return (int)CabTouchM.GetMarkRawCenter(_no).Y;
        }

        private RectangleF GetMarkRecCur()
        {
            return CabTouchM.GetMarkRec(MarkNo);
        }

        private RectangleF GetRawAreaCur()
        {
            return CabRawA.GetRawArea(MarkNo);
        }

        /// <summary>
        /// With TestCabDummyMode and DummyAll, one sample fills four consecutive slots and advances
        /// MarkNo three times. Starting at 0, it writes slots 0..3 and leaves MarkNo at 3, which
        /// makes the following check in SaveRawDataAndPanelCtl finish the session.
        /// </summary>
        private void SetSaveRawDataCur(PointF _rawPoint)
        {
            if (Properties.Settings.Default.TestCabDummyMode)
            {
                Diag.Trace.WriteLine("TRACE: SetSaveRawDataCur() TestCabDummyMode=" + Properties.Settings.Default.TestCabDummyMode.ToString());
                if (CabSave.DummyAll)
                {
                    Diag.Trace.WriteLine("TRACE: SetSaveRawDataCur() DummyAll");
                    CabSave.SetSaveRawData(MarkNo, _rawPoint);
                    ++MarkNo;
                    CabSave.SetSaveRawData(MarkNo, _rawPoint);
                    ++MarkNo;
                    CabSave.SetSaveRawData(MarkNo, _rawPoint);
                    ++MarkNo;
                    CabSave.SetSaveRawData(MarkNo, _rawPoint);
                }
                else
                {
                    CabSave.SetSaveRawData(MarkNo, _rawPoint);
                }
            }
            else
            {
                CabSave.SetSaveRawData(MarkNo, _rawPoint);
            }
        }

        /// <summary>
        /// Maps MarkNo to its position in the save order; ChangeIdealRawData uses this to pick the
        /// matching ideal pair.
        /// </summary>
        private int GetSaveRawDataArrNo()
        {
            return CabSave.GetSaveRawDataArrNo(MarkNo);
        }

        /// <summary>
        /// 基本関数()
        /// </summary>
        /// <param name="_x">引数</param>
        /// <param name="_y">引数</param>
        /// <returns>エリア判定</returns>
        private bool RawAreaJudge(int _x, int _y)
        {
            //
            // 基本関数
            //
            bool rtn = false;

            // A negative MarkNo means no session is in progress, so every point is outside.
            if (0 > MarkNo)
            {
                return false;
            }
            // Area type 1 accepts a point within the mark-size radius of the ideal centre (range
            // type 1). The point is a local copy, so any snap done inside is discarded here.
            if (1 == Properties.Settings.Default.CabInputAreaType)
            {
                PointF xy = new PointF((float)_x, (float)_y);
                rtn = ChangeIdealRawData(ref xy, 1);
            }
            else
            {
                RectangleF rec = this.GetRawAreaCur();
                // Otherwise this is an inclusive rectangle test on the current raw area; a
                // zero-width area rejects every point.
                if ((0 < rec.Width)
                  && (_x >= rec.Left) && (_x <= rec.Right) && (_y >= rec.Top) && (_y <= rec.Bottom)
                  )
                {
                    rtn = true;
                }
            }
            return rtn;
        }

        //
        // ----------------------------------------------------
        // MarkNo
        // ----------------------------------------------------
        //
        private void MarkNoInit()
        {
            //
            // 基本関数
            //
            MarkNo = 0;
            MarkDrawNo = -1;
        }

        private void MarkNoClear()
        {
            //
            // 基本関数
            //
            MarkNo = -1;
            // -1 is the "no active mark" sentinel tested by RawAreaJudge, CalibrationModeProc and
            // CalibrationModeOnPanelPaint.
            MarkDrawNo = -1;
        }

        //
        // ----------------------------------------------------
        // Raw Data
        // ----------------------------------------------------
        //
        private PointF MakeSaveRawData()
        {
            //
            // 基本関数
            //
            PointF rtn = new PointF(0.0f, 0.0f);
            try
            {
                // An empty buffer yields (0,0), which is then saved like a real point.
                if (0 >= CabRawDB.getRawDataBuffCnt)
                {
                    Diag.Trace.WriteLine("TRACE: MakeSaveRawData() Not Entry.");
                }
                else if (Properties.Settings.Default.CabSamplingMode == 0)
                {
                    Diag.Trace.WriteLine("TRACE: MakeSaveRawData() CabSamplingMode Fast Only.");
                    // Sampling mode 0 takes the first sample after the top cut.
                    int index = CabRawDB.getRawDataBuffCutTop;
                    var rf = this.CabRawDB.GetSaveRawDataBuff(index);
                    rtn = new PointF((float)rf.x, (float)rf.y);
                }
                else if (Properties.Settings.Default.CabSamplingMode == 1)
                {
                    Diag.Trace.WriteLine("TRACE: MakeSaveRawData() CabSamplingMode Last Only.");
                    // Mode 1 takes the last sample before the bottom cut. For example, with count
                    // 10 and bottom cut 1 that is index 8.
                    int index = CabRawDB.getRawDataBuffCnt - CabRawDB.getRawDataBuffCutBottom - 1;
                    var rf = this.CabRawDB.GetSaveRawDataBuff(index);
                    rtn = new PointF((float)rf.x, (float)rf.y);
                }
                else
                {
                    Diag.Trace.WriteLine("TRACE: MakeSaveRawData() CabSamplingMode Average.");
                    // Averages the samples from the top cut up to count minus the bottom cut. With
                    // kept x values 100, 102 and 104, the result is 102. Min and max are tracked
                    // only for the trace.
                    int getDataCnt = CabRawDB.getRawDataBuffCnt;
                    int j = 0;
                    // Sized to the full count although only the kept range is filled, so j ends as
                    // the number of kept samples.
                    PointF[] xyWork = new PointF[getDataCnt];
                    double xTotal = 0;
                    double yTotal = 0;
                    PointF xyMax = new PointF(0.0f, 0.0f);
                    PointF xyMin = new PointF(0.0f, 0.0f);
                    bool xyJudge = false;
                    getDataCnt = getDataCnt - CabRawDB.getRawDataBuffCutBottom;
                    for (int index = CabRawDB.getRawDataBuffCutTop; index < getDataCnt; index++)
                    {
                        var rf = this.CabRawDB.GetSaveRawDataBuff(index);
                        xyWork[j] = new PointF((float)rf.x, (float)rf.y);
                        xTotal += xyWork[j].X;
                        yTotal += xyWork[j].Y;
                        //
                        if (j == 0)
                        {
                            xyMax = new PointF(xyWork[j].X, xyWork[j].Y);
                            xyMin = new PointF(xyWork[j].X, xyWork[j].Y);
                        }
                        else
                        {
                            xyMax.X = (xyMax.X < xyWork[j].X) ? xyWork[j].X : xyMax.X;
                            xyMax.Y = (xyMax.Y < xyWork[j].Y) ? xyWork[j].Y : xyMax.Y;
                            xyMin.X = (xyMin.X > xyWork[j].X) ? xyWork[j].X : xyMin.X;
                            xyMin.Y = (xyMin.Y > xyWork[j].Y) ? xyWork[j].Y : xyMin.Y;
                            // Set when any kept sample differs from the first; if none differ, the
                            // first sample is returned directly instead of an average.
                            if ((xyWork[0].X != xyWork[j].X) || (xyWork[0].Y != xyWork[j].Y))
                            {
                                xyJudge = true;
                            }
                        }
                        j++;
                    }
                    if (xyJudge)
                    {
                        double xAvg = xTotal / (double)j;
                        double yAvg = yTotal / (double)j;
                        rtn = new PointF((float)xAvg, (float)yAvg);
                        Diag.Trace.WriteLine("TRACE: MakeSaveRawData()");
                        Diag.Trace.WriteLine("TRACE:   Max(x,y)=" + xyMax.X.ToString() + "," + xyMax.Y.ToString());
                        Diag.Trace.WriteLine("TRACE:   Min(x,y)=" + xyMin.X.ToString() + "," + xyMin.Y.ToString());
                        Diag.Trace.WriteLine("TRACE:   Ave(x,y)=" + rtn.X.ToString() + "," + rtn.Y.ToString());
                    }
                    else
                    {
                        rtn = new PointF(xyWork[0].X, xyWork[0].Y);
                        Diag.Trace.WriteLine("TRACE: MakeSaveRawData()");
                        Diag.Trace.WriteLine("TRACE:   All(x,y)=" + rtn.X.ToString() + "," + rtn.Y.ToString());
                    }
                }
            }
            catch
            {
                // An out-of-range buffer index or any other failure falls back to (0,0).
                rtn = new PointF(0.0f, 0.0f);
                Diag.Trace.WriteLine("CATCH: CalibrationInfo::MakeSaveRawData()");
            }
            return rtn;
        }

        // RawData 角をIdealRawDataに変更する判定
        private bool ChangeIdealRawData(ref PointF _rawXY, int _rangeType)
        {
            bool rtn = false;
            // The save-order index is doubled to reach the X element of the pair in getIdeal's
            // 8-value array.
            int arrNo = GetSaveRawDataArrNo();
            arrNo *= 2;
            ushort[] cabT = this.getIdeal;

            PointF idealXY = new PointF((float)cabT[arrNo + 0], (float)cabT[arrNo + 1]);
            PointF rangeXY = new PointF(0.0f, 0.0f);
            PointF idealXYL = new PointF(0.0f, 0.0f);
            PointF rawXYL = new PointF(0.0f, 0.0f);
            // Range mode 1 compares distances in pixels. Range type 1 uses half the mark size
            // minus the ellipse offset, and range type 0 uses the configured pixel ranges.
            if (1 == Properties.Settings.Default.CabChgIdealRangePMode)
            {
                if (1 == _rangeType)
                {
                    rangeXY = new PointF((float)(Properties.Settings.Default.CabMarkPX / 2), (float)(Properties.Settings.Default.CabMarkPY / 2));
                    rangeXY.X -= Properties.Settings.Default.CabMarkEllipseOffset;
                    rangeXY.Y -= Properties.Settings.Default.CabMarkEllipseOffset;
                }
                else
                {
                    rangeXY = new PointF((float)Properties.Settings.Default.CabChgIdealRangePX, (float)Properties.Settings.Default.CabChgIdealRangePY);
                }
                // landscapeWH always holds the longer form side first and the shorter second,
                // whatever the orientation. For a 600x800 form it is 800x600, so the X scale is
                // 32767/800 ≈ 40.96 raw units per pixel and the Y scale is 32767/600 ≈ 54.6.
                SizeF landscapeWH = new SizeF(((this.FormW > this.FormH) ? this.FormW : this.FormH), ((this.FormW > this.FormH) ? this.FormH : this.FormW));
                PointF scaleXY = new PointF((this.RawMaxW / landscapeWH.Width), (this.RawMaxH / landscapeWH.Height));
                // Raw units are divided by the per-axis scale to convert both points to pixels
                // before measuring.
                idealXYL = new PointF(idealXY.X / scaleXY.X, idealXY.Y / scaleXY.Y);
                rawXYL = new PointF(_rawXY.X / scaleXY.X, _rawXY.Y / scaleXY.Y);
            }
            else
            {
                // In raw mode, both range types use the same configured raw ranges, and the points
                // are compared unscaled.
                if (1 == _rangeType)
                {
                    rangeXY = new PointF((float)Properties.Settings.Default.CabChgIdealRangeRawX, (float)Properties.Settings.Default.CabChgIdealRangeRawY);
                }
                else
                {
                    rangeXY = new PointF((float)Properties.Settings.Default.CabChgIdealRangeRawX, (float)Properties.Settings.Default.CabChgIdealRangeRawY);
                }
                idealXYL = new PointF(idealXY.X, idealXY.Y);
                rawXYL = new PointF(_rawXY.X, _rawXY.Y);
            }
            double length = Misc.calculation2PointLength(idealXYL.X, idealXYL.Y, rawXYL.X, rawXYL.Y);
            // The length is truncated and must not exceed either range component. With a range of
            // (20,15), a length of 17.9 becomes 17, which passes X but fails Y, so the point is
            // rejected.
            int l = (int)length;
            if ((rangeXY.X >= l) && (rangeXY.Y >= l))
            {
                Diag.Trace.WriteLine("TRACE: ChangeIdealRawData()" + ((_rangeType == 0) ? " Changed Ideal Point." : " Range OK."));
                // On success the caller's point is replaced by the ideal centre, so the stored
                // value equals the ideal exactly.
                _rawXY = new PointF(idealXY.X, idealXY.Y);
                rtn = true;
            }
            else
            {
                Diag.Trace.WriteLine("TRACE: ChangeIdealRawData()" + ((_rangeType == 0) ? " Not Ideal Range." : " Range NG."));
            }
            Diag.Trace.WriteLine("TRACE: rangeXY=" + rangeXY.X.ToString() + "," + rangeXY.Y.ToString());
            Diag.Trace.WriteLine("TRACE: length=" + l.ToString());
            return rtn;
        }

        private void SaveRawDataAndPanelCtl()
        {
            //
            // 基本関数
            //
            PointF raw = MakeSaveRawData();

            // Mode 0 saves as measured. A non-zero mode tries to snap to the ideal; mode 2 also
            // drops out-of-range samples, so the same mark waits for another touch, while other
            // modes save the unsnapped value.
            int idealMode = Properties.Settings.Default.CabChgIdealMode;
            if (idealMode != 0)
            {
                if (this.ChangeIdealRawData(ref raw, 0) == false)
                {
                    if (2 == idealMode)
                    {
                        Diag.Trace.WriteLine("TRACE: CalibrationInfo::SaveRawDataAndPanelCtl() Range Out");
                        return;
                    }
                }
            }

            this.SetSaveRawDataCur(raw);
            // With MarkMax 4, saves at marks 0, 1 and 2 advance to the next mark, and the save at
            // mark 3 finishes.
            if ((0 <= MarkNo) && (MarkNo < MarkMax - 1))
            {
                int num = MarkNo + 1;
                Diag.Trace.WriteLine("TRACE: CalibrationInfo::SaveRawDataAndPanelCtl() Next No." + num.ToString());
                MarkNo = num;
                // Repaints so CalibrationModeOnPanelPaint draws the new current mark.
                CabPanel.FormRefresh();
            }
            else
            {
                Diag.Trace.WriteLine("TRACE: CalibrationInfo::SaveRawDataAndPanelCtl() Finish");
                // MarkNo is cleared before signalling completion, so further input is ignored even
                // before the panel is deactivated.
                MarkNoClear();
                FormNext = true;                // パネルイベント完了要求 
                this.PanelActive = false;       // パネルイベントを無効化
            }
        }

        private void CalibrationModeProc(int _id, int _status, int _x, int _y, bool _touchDown, bool _mouseMode)
        {
            //
            // 基本関数
            //
            bool touchDown = _touchDown;
            bool rawAreaOn = RawAreaJudge(_x, _y);
            // In mouse point mode 1 the area test is waived, so a click anywhere in the form is
            // accepted.
            if ((true == _mouseMode) && (false == rawAreaOn) && (1 == Properties.Settings.Default.MousePointMode))
            {
                Diag.Trace.WriteLine("TRACE: CalibrationInfo::CalibrationModeProc() MousePointMode Area OK");
                rawAreaOn = true;
            }
            if (0 <= MarkNo)
            {
                // While held, samples are added only inside the area. Leaving the area discards
                // the buffer, so a touch must stay inside the mark until release.
                if (touchDown == true)
                {
                    // ホールド
                    if (true == rawAreaOn)
                    {
                        CabRawDB.SetSaveRawDataBuff(_id, _status, _x, _y);
                    }
                    else
                    {
                        CabRawDB.ResetSaveRawDataBuff();
                    }
                }
                else
                {
                    // リリース
                    if (this.CabRawDB.getRawDataBuffMax == this.CabRawDB.getRawDataBuffCnt)
                    {
                        Diag.Trace.WriteLine(
                            "RAW_INPUT: HID ID="
                            + _id.ToString()
                            + " STATUS=" + _status.ToString("x")
                            + " " + _x.ToString() + "," + _y.ToString()
                            + " MARK=" + this.MarkNo.ToString() + " AREA=" + (true == rawAreaOn ? "1" : "0")
                            );
                        this.SaveRawDataAndPanelCtl();
                    }
                    // The buffer is cleared after every release, accepted or not, so each touch is
                    // sampled on its own.
                    this.CabRawDB.ResetSaveRawDataBuff();
                }
            }
        }

        private void LogRawInputMouse(Calibration.CabInfo.Panel.CalibrationRawInputMouseEvent _e)
        {
            // Trace-only dump of a raw mouse event in hex and padded decimal.
            Diag.Trace.WriteLine(
                "RAW_INPUT: F:0x" + _e.Flags.ToString("x").PadLeft(2, '0')
                + " BF:0x" + _e.ButtonFlags.ToString("x").PadLeft(2, '0')
                + " BD:0x" + _e.ButtonData.ToString("x").PadLeft(2, '0')
                + " RB:0x" + _e.RawButtons.ToString("x").PadLeft(4, '0')
                + " X,Y= (" + _e.LastX.ToString().PadLeft(6, ' ') + ") (" + _e.LastY.ToString().PadLeft(6, ' ') + ") Ex:0x" + _e.Extra.ToString("x").PadLeft(8, '0')
                + " (cursor X,Y)= (" + _e.cursorX.ToString().PadLeft(6, ' ') + ") (" + _e.cursorY.ToString().PadLeft(6, ' ') + ")"
                );
        }

        private int CompareSymbolName(string _name1, string _name2)
        {
            // Drops the first four characters of both names, so a name shorter than four
            // characters throws and is caught by the calling handler. A name longer than the
            // replace string then loses as many trailing characters as that string has; its
            // content is never compared.
            string name1 = _name1.Substring(4);
            string name2 = _name2.Substring(4);
            string replace = "#{e6f07b5f-ee97-4a90-b076-33f57bf4eaa7}";
            if (replace.Length < name1.Length)
            {
                name1 = name1.Substring(0, name1.Length - replace.Length);
            }
            if (replace.Length < name2.Length)
            {
                name2 = name2.Substring(0, name2.Length - replace.Length);
            }
            // Returns 0 when the trimmed names match by Misc.CompareStringToUpper and 1 otherwise,
            // following a compare-style convention.
            if (Misc.CompareStringToUpper(name1, name2) == false)
            {
                return 1;
            }
            return 0;
        }

        private void MappingModeOnRawInputMouse(Calibration.CabInfo.Panel.CalibrationRawInputMouseEvent _e)
        {
            bool go = true;
            // Only left-button-down events take part in mapping; moves and other buttons are
            // ignored.
            go = go ? _e.chkBitButtonFlags(Win.RawInput.Api.RI_MOUSE_LEFT_BUTTON_DOWN) : go;
            if (false == go)
            {
                return;
            }
            Diag.Trace.WriteLine("RAW_INPUT: $$$$$ MOUSE (MappingMode) $$$$$");
            LogRawInputMouse(_e);
            int targetId = -1;
            // The first target whose symbol matches the event's device name is used.
            for (int i = 0; i < this.MappingTargetNum; i++)
            {
                if (CompareSymbolName(_e.inputDevName, this.MappingTargetList[i]) == 0)
                {
                    targetId = i;
                    break;
                }
            }
            if (0 > targetId)
            {
                Diag.Trace.WriteLine("RAW_INPUT: HID NOT_TARGET=" + _e.inputDevName);
                MappingTouchPreHit = -1;
                MappingTouchHitCnt = 0;
                return;
            }
            // A click from a different target than last time restarts that target's run at 1 and
            // does nothing else.
            if (MappingTouchPreHit != targetId)
            {
                MappingTouchPreHit = targetId;
                MappingTouchHitCnt = 1;
                return;
            }
            // The count is capped at MappingTouchMax. With max 2, the second consecutive click
            // from the same device flags it, and later clicks keep it flagged.
            MappingTouchHitCnt = (MappingTouchHitCnt >= MappingTouchMax) ? MappingTouchMax : MappingTouchHitCnt + 1;
            MappingTouchList[targetId] = (MappingTouchHitCnt >= MappingTouchMax) ? 1 : MappingTouchList[targetId];
            if (MappingTouchHitCnt >= MappingTouchMax)
            {
                // Rebuilds the whole list of flagged devices, numbered from 1, each time any
                // device reaches the threshold.
                int targetCnt = 0;
                string msg = "";
                for (int i = 0; i < this.MappingTargetNum; i++)
                {
                    if (0 != MappingTouchList[i])
                    {
                        targetCnt++;
                        msg += "  (" + targetCnt.ToString() + ") " + MappingTargetDevNameList[i] + System.Environment.NewLine;
                    }
                }
                MapPanel.SetMouseMappingDeviceName(msg);
            }
        }

        private void ConfirmTouchPointImageModeOnRawInputMouse(Calibration.CabInfo.Panel.CalibrationRawInputMouseEvent _e)
        {
            bool go = true;
            // Only left-button-down events are logged in confirm mode; no state changes.
            go = go ? _e.chkBitButtonFlags(Win.RawInput.Api.RI_MOUSE_LEFT_BUTTON_DOWN) : go;
            if (false == go)
            {
                return;
            }
            Diag.Trace.WriteLine("RAW_INPUT: $$$$$ MOUSE (ConfirmTouchPointImageMode) $$$$$");
            LogRawInputMouse(_e);
        }

        private bool CabMouseAreaCheck(int _mX, int _mY, ref float _scX, ref float _scY)
        {
            bool rtn = false;
            try
            {
                // Scales the absolute mouse coordinate into the MouseArea rectangle and then
                // offsets it by the area origin.
                float scX = _mX / ((float)MouseMaxW / (float)MouseAreaW);
                float scY = _mY / ((float)MouseMaxH / (float)MouseAreaH);
                // The out-parameters are written before the bounds test, so the caller receives
                // the pixel position even when the result is false.
                _scX = (scX + (float)MouseAreaX);
                _scY = (scY + (float)MouseAreaY);
                // Edges are inclusive: a point exactly at FormX + FormW still counts as inside the
                // form.
                if ((_scX < FormX) || (_scX > FormX + FormW) || (_scY < FormY) || (_scY > FormY + FormH))
                {
                    rtn = false;
                }
                else
                {
                    rtn = true;
                }
            }
            catch
            {
                rtn = false;
                Diag.Trace.WriteLine("CATCH: CalibrationInfo::CabMouseAreaCheck()");
            }
            return rtn;
        }

        private void CabMousePixel2Raw(float _scX, float _scY, ref int _rawX, ref int _rawY)
        {
            //
            // エリア判定共通関数
            //
            float scX = _scX;
            float scY = _scY;
            int rawX = 0;
            int rawY = 0;
            try
            {
                //
                scX -= FormX;
                // Converts to form-relative pixels first, then to raw units. At FormW 800, pixel
                // 400 becomes (int)(400 × 32767 / 800) = 16383.
                scY -= FormY;
                //
                rawX = (int)(scX * (this.RawMaxW / FormW));
                rawY = (int)(scY * (this.RawMaxH / FormH));
                // Mouse point mode 1 keeps the unrotated raw values; other modes rotate them by
                // OrientationDriver.
                if (1 == Properties.Settings.Default.MousePointMode)
                {
                    Diag.Trace.WriteLine("TRACE: CalibrationInfo::CabMousePixel2Raw() MousePointMode");
                }
                else
                {
                    int x = rawX;
                    int y = rawY;
                    switch (this.OrientationDriver)
                    {
                        case 0: // 0:normal.
                            break;
                        // 90 right: raw (10000, 2000) becomes (2000, 32767 - 10000) = (2000,
                        // 22767).
                        case 1:
                            rawX = y;
                            rawY = (int)RawMaxW - x;
                            break;
                        case 2:
                            rawX = (int)RawMaxW - x;
                            rawY = (int)RawMaxH - y;
                            break;
                        case 3:
                            rawX = (int)RawMaxH - y;
                            rawY = x;
                            break;
                    }
                }
            }
            catch
            {
                // On failure the point becomes raw (0,0).
                rawX = 0;
                rawY = 0;
                Diag.Trace.WriteLine("CATCH: CalibrationInfo::CabMousePixel2Raw()");
            }
            _rawX = rawX;
            _rawY = rawY;
        }

        private int CabMouseDummyIdCnt
        {
            // Reading this property changes it. While the button is held it increments and returns
            // 1, 2, 3 and so on; otherwise it resets and returns 0. Reading it twice per event
            // would skip a value.
            get
            {
                int rtn = 0;
                if (CabMouseLeftButtonDown)
                {
                    CabMouseDummyIdCntValue++;
                }
                else
                {
                    rtn = CabMouseDummyIdCntValue;
                    rtn += (rtn == 0) ? (0) : (1);
                    CabMouseDummyIdCntValue = 0;
                }
                return CabMouseDummyIdCntValue;
            }
        }

        /// <summary>
        /// Returns whether a press was in progress; if one was, it abandons the press and discards
        /// its buffered samples.
        /// </summary>
        private bool CabMouseReset()
        {
            bool rtn = CabMouseLeftButtonDown;
            if (CabMouseLeftButtonDown)
            {
                CabMouseLeftButtonDown = false;
                CabRawDB.ResetSaveRawDataBuff();
            }
            return rtn;
        }

        private bool CabMouseStart()
        {
            // A new button-down first drops any unfinished press, so samples from two presses
            // never mix.
            bool rtn = CabMouseReset();
            CabMouseLeftButtonDown = true;
            return rtn;
        }

        private bool CabMouseEnd()
        {
            // Returns whether a press was open; CalibrationModeOnRawInputMouse uses this to accept
            // a release that lands outside the form.
            bool rtn = CabMouseLeftButtonDown;
            CabMouseLeftButtonDown = false;
            return rtn;
        }

        private void CalibrationModeOnRawInputMouse(Calibration.CabInfo.Panel.CalibrationRawInputMouseEvent _e)
        {
            // Only events from the configured touch device are processed; the name comparison
            // ignores the prefix and suffix trimmed by CompareSymbolName.
            if (CompareSymbolName(_e.inputDevName, this.TouchDeviceSymbol) != 0)
            {
                // マウスノードの選択
                return;
            }
            // Relative mouse movement cannot map to a screen position, so it is logged and
            // ignored.
            if (!_e.chkBitFlags(Win.RawInput.Api.MOUSE_MOVE_ABSOLUTE))
            {
                Diag.Trace.WriteLine("RAW_INPUT: Not MOUSE_MOVE_ABSOLUTE");
                LogRawInputMouse(_e);
                return;
            }
            // The left down/up bits are removed by subtraction, which is valid only because each
            // bit was checked to be set first. Any remaining bit means another button or wheel
            // event.
            int buttonFlags = _e.ButtonFlags;
            if (_e.chkBitButtonFlags(Win.RawInput.Api.RI_MOUSE_LEFT_BUTTON_DOWN))
            {
                buttonFlags -= Win.RawInput.Api.RI_MOUSE_LEFT_BUTTON_DOWN;
            }
            if (_e.chkBitButtonFlags(Win.RawInput.Api.RI_MOUSE_LEFT_BUTTON_UP))
            {
                buttonFlags -= Win.RawInput.Api.RI_MOUSE_LEFT_BUTTON_UP;
            }
            if (0 != (buttonFlags))
            {
                // 左ボタン以外のボタンイベントは無視
                Diag.Trace.WriteLine("RAW_INPUT: RI_MOUSE_XXX_BUTTON_XXX");
                LogRawInputMouse(_e);
                // A foreign button event abandons the current press and its samples.
                CabMouseReset();
                return;
            }
            bool endData = false;
            if (_e.chkBitButtonFlags(Win.RawInput.Api.RI_MOUSE_LEFT_BUTTON_DOWN))
            {
                Diag.Trace.WriteLine("RAW_INPUT: RI_MOUSE_LEFT_BUTTON_DOWN");
                LogRawInputMouse(_e);
                CabMouseStart();
            }
            else if (_e.chkBitButtonFlags(Win.RawInput.Api.RI_MOUSE_LEFT_BUTTON_UP))
            {
                Diag.Trace.WriteLine("RAW_INPUT: RI_MOUSE_LEFT_BUTTON_UP");
                LogRawInputMouse(_e);
                endData = CabMouseEnd();
            }
            float scX = 0;
            float scY = 0;
            // An in-form position is remembered; a release outside falls back to it. Any other
            // out-of-form event is dropped.
            if (CabMouseAreaCheck(_e.LastX, _e.LastY, ref scX, ref scY))
            {
                CabMouseLastScX = scX;
                CabMouseLastScY = scY;
            }
            else if (endData)
            {
                Diag.Trace.WriteLine("RAW_INPUT: CabMouseAreaCheck() = false (EndData)");
                scX = CabMouseLastScX;
                scY = CabMouseLastScY;
            }
            else
            {
                Diag.Trace.WriteLine("RAW_INPUT: CabMouseAreaCheck() = false");
                LogRawInputMouse(_e);
                return;
            }
            int rawX = 0, rawY = 0;
            CabMousePixel2Raw(scX, scY, ref rawX, ref rawY);
            // The ID must be read after Start/End have updated the button state, so it counts this
            // event as held or released.
            int dummyId = CabMouseDummyIdCnt, status = 0;
            // CabMouseLeftButtonDown is true for the down event and for moves while held, and
            // false for the up event and unpressed moves, which therefore reach the release
            // branch.
            this.CalibrationModeProc(dummyId, status, rawX, rawY, CabMouseLeftButtonDown, true);
        }

        private void MappingModeOnRawInputKeyboard(Calibration.CabInfo.Panel.CalibrationRawInputKeyboardEvent _e)
        {
            // Non-zero raw keyboard flags (such as key-up) are ignored, so each action fires once
            // per key press.
            if (0 != _e.Flags)
            {
                return;
            }
            switch (_e.VKey)
            {
                // Enter ends mapping with FormNext; Escape cancels. Both deactivate the panel so
                // no further input is handled.
                case (int)Keys.Return:
                    Diag.Trace.WriteLine("RAW_INPUT: $$$$$ KEY Enter (MappingMode) $$$$$");
                    FormNext = true;                // パネルイベント完了要求 
                    this.PanelActive = false;       // パネルイベントを無効化
                    break;
                case (int)Keys.Escape:
                    Diag.Trace.WriteLine("RAW_INPUT: $$$$$ KEY ESC (MappingMode) $$$$$");
                    UserCancel = true;              // ユーザー中止要求
                    this.PanelActive = false;       // パネルイベントを無効化
                    break;
                case (int)Keys.Space:
                    Diag.Trace.WriteLine("RAW_INPUT: $$$$$ KEY SPACE (MappingMode) $$$$$");
                    break;
                default:
                    Diag.Trace.WriteLine("RAW_INPUT: $$$$$ KEY 0x" + _e.VKey.ToString("x2") + " (MappingMode) $$$$$");
                    break;
            }
        }

        private void ConfirmTouchPointImageModeOnRawInputKeyboard(Calibration.CabInfo.Panel.CalibrationRawInputKeyboardEvent _e)
        {
            if (0 != _e.Flags)
            {
                return;
            }
            // Enter always accepts. Escape and Space act only in ConfirmMode; Space sets
            // UserRetry, which also clears the saved points.
            switch (_e.VKey)
            {
                case (int)Keys.Return:
                    Diag.Trace.WriteLine("RAW_INPUT: $$$$$ KEY Enter (ConfirmTouchPointImage) $$$$$");
                    FormNext = true;                // パネルイベント完了要求 
                    this.PanelActive = false;       // パネルイベントを無効化
                    break;
                case (int)Keys.Escape:
                    if (false != ConfirmMode)
                    {
                        Diag.Trace.WriteLine("RAW_INPUT: $$$$$ KEY ESC (ConfirmTouchPointImage) $$$$$");
                        UserCancel = true;              // ユーザー中止要求
                        this.PanelActive = false;       // パネルイベントを無効化
                    }
                    else
                    {
                        Diag.Trace.WriteLine("RAW_INPUT: $$$$$ KEY ESC (ConfirmTouchPointImage) ConfirmMode=false $$$$$");
                    }
                    break;
                case (int)Keys.Space:
                    if (false != ConfirmMode)
                    {
                        Diag.Trace.WriteLine("RAW_INPUT: $$$$$ KEY SPACE (ConfirmTouchPointImage) $$$$$");
                        UserRetry = true;               // ユーザー再試行要求
                        this.PanelActive = false;       // パネルイベントを無効化
                    }
                    else
                    {
                        Diag.Trace.WriteLine("RAW_INPUT: $$$$$ KEY SPACE (ConfirmTouchPointImage) ConfirmMode=false $$$$$");
                    }
                    break;
                default:
                    Diag.Trace.WriteLine("RAW_INPUT: $$$$$ KEY 0x" + _e.VKey.ToString("x2") + " (ConfirmTouchPointImage) $$$$$");
                    break;
            }
        }

        private void CalibrationModeOnRawInputKeyboard(Calibration.CabInfo.Panel.CalibrationRawInputKeyboardEvent _e)
        {
            if (0 != _e.Flags)
            {
                return;
            }
            // During calibration Enter and Space only trace, so marks cannot be skipped from the
            // keyboard. Escape clears MarkNo before cancelling.
            switch (_e.VKey)
            {
                case (int)Keys.Return:
                    Diag.Trace.WriteLine("RAW_INPUT: $$$$$ KEY Enter (Calibration) $$$$$");
                    break;
                case (int)Keys.Escape:
                    Diag.Trace.WriteLine("RAW_INPUT: $$$$$ KEY ESC (Calibration) $$$$$");
                    MarkNoClear();
                    UserCancel = true;              // ユーザー中止要求
                    this.PanelActive = false;       // パネルイベントを無効化
                    break;
                case (int)Keys.Space:
                    Diag.Trace.WriteLine("RAW_INPUT: $$$$$ KEY SPACE (Calibration) $$$$$");
                    break;
                default:
                    Diag.Trace.WriteLine("RAW_INPUT: $$$$$ KEY 0x" + _e.VKey.ToString("x2") + " (Calibration) $$$$$");
                    break;
            }
        }

        private void ConfirmTouchPointImageModeOnRawInputHid(Calibration.CabInfo.Panel.CalibrationRawInputHidEvent _e)
        {
            // Confirm mode only traces HID touches; nothing is saved.
            Diag.Trace.WriteLine(
                "RAW_INPUT: HID ID="
                + _e.EETI_ID.ToString()
                + " STATUS=" + _e.EETI_STATUS.ToString("x")
                + " " + _e.EETI_X.ToString() + "," + _e.EETI_Y.ToString()
                );
        }

        private void CalibrationModeOnRawInputHid(Calibration.CabInfo.Panel.CalibrationRawInputHidEvent _e)
        {
            // The HID path compares the full device names, without the trimming CompareSymbolName
            // applies on the mouse path.
            if (!Misc.CompareStringToUpper(this.TouchDeviceSymbol, _e.inputDevName))
            {
                Diag.Trace.WriteLine("RAW_INPUT: HIT TARGET____=" + this.TouchDeviceSymbol);
                Diag.Trace.WriteLine("RAW_INPUT: HIT NOT_TARGET=" + _e.inputDevName);
                return;
            }
            // Bit 0 of the HID status is taken as touch-down, so a report with that bit clear
            // counts as a release.
            CalibrationModeProc(_e.EETI_ID, _e.EETI_STATUS, _e.EETI_X, _e.EETI_Y, ((1 & _e.EETI_STATUS) == 0x0001) ? true : false, false);
        }

        private void DrawMessage(Graphics _g, string _msg, int _mode)
        {
            // The message box is half the form size. At 800x600 it is 400x300, placed at (200,
            // 110) for mode 0 (centred, raised 40) or at (200, 40) for other modes (centred on a
            // quarter of the height, lowered 40).
            SizeF messageS = new SizeF((float)CabTouchM.FormW / 2.0f, (float)CabTouchM.FormH / 2.0f);
            PointF messageDrawXY = new PointF();
            if (_mode == 0)
            {
                messageDrawXY.X = (float)CabTouchM.FormW / 2.0f;
                messageDrawXY.Y = (float)CabTouchM.FormH / 2.0f;
                messageDrawXY.X -= (messageS.Width / 2.0f);
                messageDrawXY.Y -= (messageS.Height / 2.0f);
                messageDrawXY.Y -= 40.0f;
            }
            else
            {
                messageDrawXY.X = (float)CabTouchM.FormW / 2.0f;
                messageDrawXY.Y = (float)CabTouchM.FormH / 4.0f;
                messageDrawXY.X -= (messageS.Width / 2.0f);
                messageDrawXY.Y -= (messageS.Height / 2.0f);
                messageDrawXY.Y += 40.0f;
            }
            RectangleF messagRec = new RectangleF(messageDrawXY, messageS);
            this.CabTouchM.StringDraw(_g, messagRec, _msg, this.CabPanel.labelFontFamily);
        }

        private void DrawCabInfo(Graphics _g)
        {
            // Draws the screen-centre mark, then four full-length guide lines taken from mark 0's
            // centre and the form size less mark 0's size.
            PointF monitorCenter = new PointF((float)CabTouchM.FormW / 2.0f, (float)CabTouchM.FormH / 2.0f);
            CabTouchM.MonitorCenterMarkDraw(_g, monitorCenter);
            //
            RectangleF tLirec = new RectangleF();
            tLirec.X = CabTouchM.GetMarkRec(0).X + CabTouchM.GetMarkRec(0).Width / 2.0f;
            tLirec.Y = CabTouchM.GetMarkRec(0).Y + CabTouchM.GetMarkRec(0).Height / 2.0f;
            tLirec.Width = (CabTouchM.FormW - CabTouchM.GetMarkRec(0).Width);
            tLirec.Height = (CabTouchM.FormH - CabTouchM.GetMarkRec(0).Height);
            {
                PointF tLop = new PointF();
                PointF tLed = new PointF();
                // 左
                tLop.X = tLirec.X;
                tLop.Y = 0;
                tLed.X = tLirec.X;
                tLed.Y = CabTouchM.FormH;
                CabTouchM.TouchLineDraw(_g, tLop, tLed);
                // 右
                tLop.X = tLirec.X + tLirec.Width;
                tLop.Y = 0;
                tLed.X = tLirec.X + tLirec.Width;
                tLed.Y = CabTouchM.FormH;
                CabTouchM.TouchLineDraw(_g, tLop, tLed);
                // 上
                tLop.X = 0;
                tLop.Y = tLirec.Y;
                tLed.X = CabTouchM.FormW;
                tLed.Y = tLirec.Y;
                CabTouchM.TouchLineDraw(_g, tLop, tLed);
                // 下
                tLop.X = 0;
                tLop.Y = tLirec.Y + tLirec.Height;
                tLed.X = CabTouchM.FormW;
                tLed.Y = tLirec.Y + tLirec.Height;
                CabTouchM.TouchLineDraw(_g, tLop, tLed);
            }
        }

        private void DrawCabCorrectionRect(Graphics _g)
        {
            //
            // テスト用 : 保存した4点を結ぶ矩形を赤色で表示する
            //
            PointF EMT0 = this.DrawCabCorrectionRectSub(0);
            // The outline joins 0-1, 1-3, 3-2 and 2-0, so marks 0 and 3 are treated as opposite
            // corners.
            PointF EMT1 = this.DrawCabCorrectionRectSub(1);
            PointF EMT2 = this.DrawCabCorrectionRectSub(2);
            PointF EMT3 = this.DrawCabCorrectionRectSub(3);
            PointF tLop = EMT0;
            PointF tLed = EMT1;
            CabTouchM.TouchLineDrawRed(_g, tLop, tLed);
            tLop = EMT1;
            tLed = EMT3;
            CabTouchM.TouchLineDrawRed(_g, tLop, tLed);
            tLop = EMT2;
            tLed = EMT3;
            CabTouchM.TouchLineDrawRed(_g, tLop, tLed);
            tLop = EMT0;
            tLed = EMT2;
            CabTouchM.TouchLineDrawRed(_g, tLop, tLed);
        }

        private PointF DrawCabCorrectionRectSub(int _no)
        {
            PointF rtn = new PointF(0.0f, 0.0f);
            // Converts stored raw values back to form pixels by OrientationMonitor. At 800 wide
            // and a raw range of 32767, raw 16383 maps to about 400. ConfirmMode reads the sampled
            // data, and otherwise the directly set values are read.
            int orientation = OrientationMonitor;
            PointF raw = new PointF(0.0f, 0.0f);
            if (true == ConfirmMode)
            {
                raw = CabSave.GetSaveRawData(_no);
            }
            else
            {
                raw.X = CabSave.GetDirectSaveRawDataX(_no);
                raw.Y = CabSave.GetDirectSaveRawDataY(_no);
            }
            switch (orientation)
            {
                case 0: // 0:normal.
                    rtn.X = raw.X / (float)(RawMaxW / FormW);
                    rtn.Y = raw.Y / (float)(RawMaxH / FormH);
                    break;
                case 1: // 90:right.
                    rtn.X = (RawMaxH - raw.Y) / (float)(RawMaxW / FormW);
                    rtn.Y = raw.X / (float)(RawMaxH / FormH);
                    break;
                case 2: // 180:inverted
                    rtn.X = (RawMaxW - raw.X) / (float)(RawMaxW / FormW);
                    rtn.Y = (RawMaxH - raw.Y) / (float)(RawMaxH / FormH);
                    break;
                case 3: // 270:left.
                    rtn.X = raw.Y / (float)(RawMaxW / FormW);
                    rtn.Y = (RawMaxW - raw.X) / (float)(RawMaxH / FormH);
                    break;
                default:
                    rtn.X = raw.X / (float)(RawMaxW / FormW);
                    rtn.Y = raw.Y / (float)(RawMaxH / FormH);
                    break;
            }
            return rtn;
        }

        private void DrawCabMarkPoint(Graphics _g, int _no)
        {
            // The ideal mark is drawn as a 1-pixel blue cross and ellipse.
            RectangleF mark = CabTouchM.GetMarkRec(_no);
            float w = 1.0f;
            CabTouchM.MarkDrawCrossLine(_g, mark, Color.Blue, w, MarkLineCrossOffset, true);
            CabTouchM.MarkDrawEllipse(_g, mark, Color.Blue, w);
        }

        private void DrawCabTouchPoint(Graphics _g, int _no)
        {
            // Uses the same raw-to-pixel mapping as DrawCabCorrectionRectSub, then shifts the mark
            // rectangle by half its size so the red cross is centred on the touch point.
            RectangleF mark = CabTouchM.GetMarkRec(_no);
            int orientation = OrientationMonitor;
            PointF raw = new PointF(0.0f, 0.0f);
            if (true == ConfirmMode)
            {
                raw = CabSave.GetSaveRawData(_no);
            }
            else
            {
                raw.X = CabSave.GetDirectSaveRawDataX(_no);
                raw.Y = CabSave.GetDirectSaveRawDataY(_no);
            }
            switch (orientation)
            {
                case 0: // 0:normal.
                    mark.X = raw.X / (float)(RawMaxW / FormW);
                    mark.Y = raw.Y / (float)(RawMaxH / FormH);
                    break;
                case 1: // 90:right.
                    mark.X = (RawMaxH - raw.Y) / (float)(RawMaxW / FormW);
                    mark.Y = raw.X / (float)(RawMaxH / FormH);
                    break;
                case 2: // 180:inverted
                    mark.X = (RawMaxW - raw.X) / (float)(RawMaxW / FormW);
                    mark.Y = (RawMaxH - raw.Y) / (float)(RawMaxH / FormH);
                    break;
                case 3: // 270:left.
                    mark.X = raw.Y / (float)(RawMaxW / FormW);
                    mark.Y = (RawMaxW - raw.X) / (float)(RawMaxH / FormH);
                    break;
                default:
                    mark.X = raw.X / (float)(RawMaxW / FormW);
                    mark.Y = raw.Y / (float)(RawMaxH / FormH);
                    break;
            }
            mark.X -= (mark.Width / 2.0f);
            mark.Y -= (mark.Height / 2.0f);
            Diag.Trace.WriteLine(
                "TRACE: DrawCabTouchPoint() om=" + orientation.ToString()
                + " no." + _no.ToString()
                + " raw x,y= " + raw.X.ToString("F3").PadLeft(9, ' ') + "," + raw.Y.ToString("F3").PadLeft(9, ' ')
                + " (pixel x,y,w,h)= " + mark.X.ToString("F3").PadLeft(9, ' ') + "," + mark.Y.ToString("F3").PadLeft(9, ' ')
                + "," + mark.Width.ToString("F3").PadLeft(9, ' ') + "," + mark.Height.ToString("F3").PadLeft(9, ' ')
                + " max w,h= " + RawMaxW.ToString().PadLeft(5, ' ') + "," + RawMaxH.ToString().PadLeft(5, ' ')
                + " form w,h= " + FormW.ToString().PadLeft(5, ' ') + "," + FormH.ToString().PadLeft(5, ' ')
                + ""
                );

            CabTouchM.MarkDrawCrossLine(_g, mark, Color.Red, MarkLineWidth, 0.0f, true);
        }

        // 表示要求[ConfirmTouchPointImage=true]の時の表示 ---
        private void ConfirmTouchPointImageModeOnPanelPaint(object _sender, Calibration.CabInfo.Panel.CalibrationPanelPaintEvent _e)
        {
            // ボタン毎で表示を区別 ---
            int topButton = 0xffff;
            // Both flags are constants with every bit set, so the guide lines always draw here.
            // Bit 1 of bottomButton enables the blue ideal marks and bit 2 the red touch marks.
            int bottomButton = 0xffff;
            if (0 != topButton)
            {
                // 単線を描く
                this.DrawCabInfo(_e.GP);
            }
            //
            if (Properties.Settings.Default.TestCabCorrectionDisplayMode)
            {
                this.DrawCabCorrectionRect(_e.GP);
            }
            //
            if (0 != bottomButton)
            {
                // 測定点のマーカー表示(青)
                for (int index = 0; index < MarkMax; index++)
                {
                    if (0 != (1 & bottomButton))
                    {
                        this.DrawCabMarkPoint(_e.GP, index);
                    }
                }
                // タッチ点のマーカー表示(赤)
                for (int index = 0; index < MarkMax; index++)
                {
                    if (0 != (2 & bottomButton))
                    {
                        this.DrawCabTouchPoint(_e.GP, index);
                    }
                }
            }
        }

        // 表示要求[ConfirmTouchPointImage=false]の時の表示 ---
        public void CalibrationModeOnPanelPaint(object _sender, Calibration.CabInfo.Panel.CalibrationPanelPaintEvent _e)
        {
            // ボタン毎で表示を区別 ---
            int topButton = 0;
            int bottomButton = 0xffff;
            // The ideal-display test setting draws every mark except the current one, plus the
            // guide lines.
            if (Properties.Settings.Default.TestCabIdealDisplayMode)
            {
                topButton = 0xffff;
                for (int index = 0; index < MarkMax; index++)
                {
                    if (MarkNo != index)
                    {
                        this.DrawCabMarkPoint(_e.GP, index);
                    }
                }
            }
            //
            if (0 != topButton)
            {
                // 単線を描く
                this.DrawCabInfo(_e.GP);
            }
            if (0 != bottomButton)
            {
                // マーカーを描く
                int markNo = MarkNo;
                // Only the current mark is drawn; after MarkNoClear (MarkNo -1) nothing is drawn.
                if (0 <= markNo)
                {
                    this.CabTouchM.MarkDraw(_e.GP, this.CabTouchM.GetMarkRec(markNo), 0);
                }
            }
        }

        // dummy ---
        private void DummyRawInputKeyboard(object _sender, int _vkey)
        {
            try
            {
                // Flags 0 lets the synthetic key pass the key-press filters. Routing it through
                // OnRawInputKeyboard applies the same visibility and active checks as a real key.
                Calibration.CabInfo.Panel.CalibrationRawInputKeyboardEvent e = new Calibration.CabInfo.Panel.CalibrationRawInputKeyboardEvent();
                e.Flags = 0;
                e.VKey = _vkey;
                this.OnRawInputKeyboard(_sender, e);
            }
            catch
            {
                Diag.Trace.WriteLine("CATCH: DummyRawInputKeyboard()");
            }
        }

        private void CommonDummyRawInputKeyboard(object _sender, int _vkey)
        {
            try
            {
                // A button pressed while a raw-input handler is running is counted instead of
                // dispatched, so it cannot change state in the middle of that handler; it is
                // replayed once the handler ends.
                if (true == EVBusy)
                {
                    Diag.Trace.WriteLine("TRACE: CommonDummyRawInputKeyboard() save _vkey=0x" + _vkey.ToString("x"));
                    EVCntUserNext += ((int)Keys.Return == _vkey) ? 1 : 0;
                    EVCntUserCancel += ((int)Keys.Escape == _vkey) ? 1 : 0;
                    EVCntUserReset += ((int)Keys.Space == _vkey) ? 1 : 0;
                }
                else
                {
                    Diag.Trace.WriteLine("TRACE: CommonDummyRawInputKeyboard() call _vkey=0x" + _vkey.ToString("x"));
                    this.DummyRawInputKeyboard(_sender, _vkey);
                }
            }
            catch
            {
                Diag.Trace.WriteLine("CATCH: CommonDummyRawInputKeyboard()");
            }
        }

        private void DummyRawInputKeyboardCall(object _sender)
        {
            // Each key is replayed at most once however many presses were counted, in the order
            // Next, Cancel, Reset. The count is zeroed before dispatch, so the nested call at the
            // end of OnRawInputKeyboard handles only the keys that remain.
            if (0 < EVCntUserNext)
            {
                Diag.Trace.WriteLine("TRACE: DummyRawInputKeyboardCall() call _vkey=0x0d");
                EVCntUserNext = 0;
                this.DummyRawInputKeyboard(_sender, (int)Keys.Return);
            }
            if (0 < EVCntUserCancel)
            {
                Diag.Trace.WriteLine("TRACE: DummyRawInputKeyboardCall() call _vkey=0x1b");
                EVCntUserCancel = 0;
                this.DummyRawInputKeyboard(_sender, (int)Keys.Escape);
            }
            if (0 < EVCntUserReset)
            {
                Diag.Trace.WriteLine("TRACE: DummyRawInputKeyboardCall() call _vkey=0x20");
                EVCntUserReset = 0;
                this.DummyRawInputKeyboard(_sender, (int)Keys.Space);
            }
        }

        // イベントハンドラ ---
        public void OnPanelPaint(object _sender, Calibration.CabInfo.Panel.CalibrationPanelPaintEvent _e)
        {
            try
            {
                if (false != PanelVisible)
                {
                    if (false != PanelActive)
                    {
                        // Mapping mode paints nothing through this handler.
                        if (false == MappingMode)
                        {
                            if (false != ConfirmTouchPointImage)
                            {
                                this.ConfirmTouchPointImageModeOnPanelPaint(_sender, _e);
                            }
                            else
                            {
                                this.CalibrationModeOnPanelPaint(_sender, _e);
                            }
                        }
                    }
                }
            }
            catch
            {
                Diag.Trace.WriteLine("CATCH: OnPanelPaint()");
            }
        }

        public void OnRawInputMouse(object _sender, Calibration.CabInfo.Panel.CalibrationRawInputMouseEvent _e)
        {
            // EVBusy covers the whole dispatch, and the finally block clears it even on an
            // exception, so queued buttons are not blocked.
            EVBusy = true;
            try
            {
                if (false != PanelVisible)
                {
                    if (false != PanelActive)
                    {
                        // Mouse events are handled only in MouseInputMode, whichever sub-mode is
                        // active.
                        if (false != MouseInputMode)
                        {
                            if (false != MappingMode)
                            {
                                this.MappingModeOnRawInputMouse(_e);
                            }
                            else if (false != ConfirmTouchPointImage)
                            {
                                this.ConfirmTouchPointImageModeOnRawInputMouse(_e);
                            }
                            else
                            {
                                this.CalibrationModeOnRawInputMouse(_e);
                            }
                        }
                    }
                }
            }
            catch
            {
                Diag.Trace.WriteLine("CATCH: OnRawInputMouse()");
            }
            finally
            {
                EVBusy = false;
            }
            // Deferred buttons are replayed after EVBusy is cleared, so the replayed keys are
            // dispatched at once.
            DummyRawInputKeyboardCall(_sender);
        }

        public void OnRawInputKeyboard(object _sender, Calibration.CabInfo.Panel.CalibrationRawInputKeyboardEvent _e)
        {
            EVBusy = true;
            try
            {
                if (false != PanelVisible)
                {
                    if (false != PanelActive)
                    {
                        if (false != MappingMode)
                        {
                            this.MappingModeOnRawInputKeyboard(_e);
                        }
                        else if (false != ConfirmTouchPointImage)
                        {
                            this.ConfirmTouchPointImageModeOnRawInputKeyboard(_e);
                        }
                        else
                        {
                            this.CalibrationModeOnRawInputKeyboard(_e);
                        }
                    }
                }
            }
            catch
            {
                Diag.Trace.WriteLine("CATCH: OnRawInputKeyboard()");
            }
            finally
            {
                EVBusy = false;
            }
            DummyRawInputKeyboardCall(_sender);
        }

        public void OnRawInputHid(object _sender, Calibration.CabInfo.Panel.CalibrationRawInputHidEvent _e)
        {
            EVBusy = true;
            try
            {
                if (false != PanelVisible)
                {
                    if (false != PanelActive)
                    {
                        // HID input is ignored in mouse input mode and in mapping mode, so only
                        // one input source feeds a calibration.
                        if ((false == MouseInputMode) && (false == MappingMode))
                        {
                            if (false != ConfirmTouchPointImage)
                            {
                                this.ConfirmTouchPointImageModeOnRawInputHid(_e);
                            }
                            else
                            {
                                this.CalibrationModeOnRawInputHid(_e);
                            }
                        }
                    }
                }
            }
            catch
            {
                Diag.Trace.WriteLine("CATCH: OnRawInputKeyboard()");
            }
            finally
            {
                EVBusy = false;
            }
            DummyRawInputKeyboardCall(_sender);
        }

        public void OnUserNext(object _sender, EventArgs _e)
        {
            // Panel button clicks go through the same deferral as keys and behave like Enter,
            // Escape and Space.
            CommonDummyRawInputKeyboard(_sender, (int)Keys.Return); // VK_RETURN;
        }

        public void OnUserCancel(object _sender, EventArgs _e)
        {
            CommonDummyRawInputKeyboard(_sender, (int)Keys.Escape); // VK_ESCAPE;
        }

        public void OnUserReset(object _sender, EventArgs _e)
        {
            CommonDummyRawInputKeyboard(_sender, (int)Keys.Space); // VK_SPACE;
        }
        #endregion
    }
}
