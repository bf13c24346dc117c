/*
 * Lays out four corner calibration marks on a form and draws marks, lines and text with GDI+. The
 * caller sets the Form and Raw properties, then calls MarkRecEntry, which fills MarkRecList.
 * GetMarkRec, GetMarkRawCenter and the drawing methods then read those rectangles, converting
 * pixel centres to the raw touch range by the ratio RawMax / Form. Mark size either follows
 * RawPoint or comes from application settings, which the ellipse and cross drawing also read for
 * inset offsets. The methods that draw directly catch any exception and only trace it, so a failed
 * draw leaves nothing on screen and the caller is not told.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

// Calibration Touch Mark process
namespace Calibration.CabInfo.Mark
{
    ////////////////////////////////////////////////////////////
    // class CalibrationTouchMark
    ////////////////////////////////////////////////////////////
    class CalibrationTouchMark
    {
		// 変数
		private int MarkMax;
		/// <summary>
		/// Corner rectangles in form pixels, filled by MarkRecEntry in the order top-left,
		/// top-right, bottom-left, bottom-right; the length comes from the constructor, and
		/// MarkRecEntry writes indices 0 to 3, so a length below 4 makes it throw.
		/// </summary>
		private RectangleF[] MarkRecList;
		
		// constructor
		public CalibrationTouchMark( int _markMax )
		{
			try
			{
				MarkMax = _markMax;
				// A CabMarkPMode of 0 makes MarkRecEntry size marks from RawPoint; any other value
				// uses the fixed CabMarkPX and CabMarkPY sizes.
				MarkMode = (MultiMonitorControler.Properties.Settings.Default.CabMarkPMode==0) ? true : false;
				MarkOffset = 0;
				MarkLineWidth = 1;
				MarkLineCrossOffset = 0;
				MarkRecList = new RectangleF[MarkMax];
			}
			catch
			{
				// The exception is only traced, which can leave MarkRecList null if it was thrown
				// before the array was created.
				Trace.WriteLine("CATCH: CalibrationTouchMark::CalibrationTouchMark()");
			}
		}
		
		/// <summary>
		/// Target form size in pixels; Form and Raw values divide each other in every conversion,
		/// so a zero here gives infinite or NaN coordinates.
		/// </summary>
		public int FormX { get; set; }
		public int FormY { get; set; }
		public int FormW { get; set; }
		public int FormH { get; set; }

		/// <summary>
		/// Full raw touch range that maps onto FormW by FormH pixels.
		/// </summary>
		public float RawMaxW { get; set; }
		public float RawMaxH { get; set; }
		/// <summary>
		/// Raw position where, in RawPoint mode, the centre of the top-left mark should fall.
		/// </summary>
		public float RawPointX { get; set; }
		public float RawPointY { get; set; }

		public bool   MarkMode { get; set; }
		public float  MarkOffset { get; set; }
		public float  MarkLineWidth { get; set; }
		public float  MarkLineCrossOffset { get; set; }

		/// <summary>
		/// Computes one mark size, places four copies flush with the form corners so their centres
		/// sit symmetrically, stores them in MarkRecList and traces each with its raw centre.
		/// </summary>
		public void MarkRecEntry()
		{
			// 変数初期化
			PointF nullPointF = new PointF(0, 0);
			SizeF gtsize = new SizeF(FormW, FormH);
			SizeF draw = new SizeF(100, 100);
			SizeF raw = new SizeF( RawMaxW, RawMaxH );
			PointF rpt = new PointF(RawPointX,RawPointY);
			// widthSize/rawSize==heightSize/rawSize
			// Mark recF calc
			bool markMode = MarkMode;
			float offset = MarkOffset;
			if ( markMode )
			{
				// Twice the raw point converted to pixels puts the mark centre on RawPoint: with
				// RawMaxW 4096, FormW 1920 and RawPointX 200, the width is 400 / 2.1333 = 187.5,
				// and its centre at 93.75 px scales back to raw 200.
				draw.Width  = RawPointX*2 / (raw.Width  / gtsize.Width);
				draw.Height = RawPointY*2 / (raw.Height / gtsize.Height);
			}
			else
			{
				// Fixed mark size in pixels from settings, independent of the raw range.
				draw.Width  = MultiMonitorControler.Properties.Settings.Default.CabMarkPX;
				draw.Height = MultiMonitorControler.Properties.Settings.Default.CabMarkPY;
			}
			// 画面外周にmarkをセット
			float left = nullPointF.X;
			float top  = nullPointF.Y;
			// Right and bottom marks end exactly at the form edge: with FormW 1920 and a mark
			// width of 187.5, right is 1732.5.
			float right  = left + (gtsize.Width - draw.Width);
			float bottom = top  + (gtsize.Height- draw.Height);
			// MarkOffset is 0 after construction, so this runs only when the caller has set it.
			if ( 0 != offset )
			{
				// A nonzero offset shrinks every mark by offset on each side, so mark centres do
				// not move.
				left   += offset;
				top    += offset;
				right  += offset;
				bottom += offset;
				draw.Width  -= offset * 2;
				draw.Height -= offset * 2;
			}
            // mark[0] == No.1
			int mark_index = 0;
			// GetMarkRawCenter relies on index 0 being top-left and on indices 1 to 3 mirroring
			// it.
			MarkRecList[mark_index].Location = new PointF(left, top);
			mark_index++;
			MarkRecList[mark_index].Location = new PointF(right, top);
			mark_index++;
			MarkRecList[mark_index].Location = new PointF(left, bottom);
			mark_index++;
			MarkRecList[mark_index].Location = new PointF(right, bottom);
			mark_index++;
			// All four marks share one size.
			for( int no = 0; no < mark_index; no++ )
			{
				MarkRecList[no].Size = new SizeF( draw.Width, draw.Height );
			}

			// debug
			Trace.WriteLine("TRACE: (RawMax w,h)= " + ((int)raw.Width).ToString().PadLeft(5) + "," + ((int)raw.Height).ToString().PadLeft(5));
			Trace.WriteLine("TRACE: (RawPoint x,y)= " + ((int)rpt.X).ToString().PadLeft(5) + "," + ((int)rpt.Y).ToString().PadLeft(5));
			// The traced raw centre is the pixel centre times RawMax / Form, the same scaling
			// GetMarkRawCenter uses in landscape.
			for( int no = 0; no < mark_index; no++ )
			{
				PointF center = new PointF(0,0);
			    center.X = MarkRecList[no].Location.X + MarkRecList[no].Size.Width / 2f;
				center.Y = MarkRecList[no].Location.Y + MarkRecList[no].Size.Height / 2f;
				Trace.WriteLine(
							"TRACE: Mark No." + (no+1).ToString()+
							" left,top,w,h= " + 
							       MarkRecList[no].Location.X.ToString("F3").PadLeft(9) +
							"," + MarkRecList[no].Location.Y.ToString("F3").PadLeft(9) +
							"," + MarkRecList[no].Size.Width.ToString("F3").PadLeft(9) +
							"," + MarkRecList[no].Size.Height.ToString("F3").PadLeft(9) +
							" (center x,y)= " + 
							       center.X.ToString("F3").PadLeft(9) + 
							"," + center.Y.ToString("F3").PadLeft(9) +
							" (raw x,y)= " + 
							       (center.X * (raw.Width / gtsize.Width)).ToString("F3").PadLeft(9) + 
							"," + (center.Y * (raw.Height / gtsize.Height)).ToString("F3").PadLeft(9)
							);
			}
		}
		// GetMarkedRec(no)
		public RectangleF GetMarkRec(int _no)
		{
			// A negative number yields an empty rectangle; a number at or past the array length
			// still throws.
			if ( 0 <= _no)
			{
				return MarkRecList[_no];
			}
			// デバイスErrorでの落ちを防ぐ
			return new RectangleF(0,0,0,0);
		}

		// Mark位置のRawCxyを取得
		public PointF GetMarkRawCenter(int _no)
		{
			// Landscape (FormW above FormH) scales the stored mark centre straight to raw;
			// otherwise, a square form included, the centre of mark 0 is mirrored into the
			// requested corner using the long side as width and the short side as height, then
			// scaled to raw.
			RectangleF rcMark = MarkRecList[_no];
			float benchmarkCenterX=0, benchmarkCenterY=0;
			// ---- OSの画面方向 ----
			// 横
			if ( FormW > FormH )
			{
				benchmarkCenterX = (rcMark.X + rcMark.Width /2) * (RawMaxW / FormW);
				benchmarkCenterY = (rcMark.Y + rcMark.Height/2) * (RawMaxH / FormH);
			}
			// 縦
			else
			{
				// In this branch FormW is not above FormH, so width is FormH and height is FormW.
				float width  = (FormW > FormH) ? FormW : FormH;
				float height = (FormW > FormH) ? FormH : FormW;

				// 四隅のcenter
				RectangleF rcP = MarkRecList[0];
				float capCenterX = rcP.X + rcP.Width /2;
				float capCenterY = rcP.Y + rcP.Height /2;
				float gtCenterX = 0;
				float gtCenterY = 0;
				// Example: FormW 1080, FormH 1920 and mark 0 centred at (50,50) put mark 3 at
				// (1870,1030); a number outside 0 to 3 leaves both at 0 and returns (0,0).
				switch(_no)
				{
				// 左上
				case 0:
					gtCenterX = capCenterX;
					gtCenterY = capCenterY;
					break;
				// 右上
				case 1:
					gtCenterX = width-capCenterX;
					gtCenterY = capCenterY;
					break;
				// 左下
				case 2:
					gtCenterX = capCenterX;
					gtCenterY = height-capCenterY;
					break;
				// 右下
				case 3:
					gtCenterX = width-capCenterX;
					gtCenterY = height-capCenterY;
					break;
				}
				// RawMaxW is divided by the long side and RawMaxH by the short side.
				benchmarkCenterX = gtCenterX * (RawMaxW / width);
				benchmarkCenterY = gtCenterY * (RawMaxH / height);
			}
			return new PointF(benchmarkCenterX, benchmarkCenterY);
		}
		
		// Mark
		public void MonitorCenterMarkDraw(Graphics _g, PointF _cxy)
		{
			// Draws a black cross the size of the form centred on _cxy, with no arm cut and no
			// settings offset, so with _cxy at the form centre its lines span the whole form.
			SizeF size = new SizeF(FormW, FormH);									//フォーム(ターゲット)の横縦サイズ
			PointF benchmarkXY2 = new PointF(_cxy.X-(size.Width)/2, _cxy.Y-(size.Height)/2);	//左上
			RectangleF rcMark = new RectangleF(benchmarkXY2,size);
			MarkDrawCrossLine(_g,rcMark, Color.Black, 1, 0, false );
		}
		// Mark矩形描画
		public void RectangleDraw(Graphics _g, RectangleF _recF)
		{
			try
			{
				// Pen
				Pen pen = new Pen(Color.Black);
				pen.Width = 1;
				// Inset keeps the stroke inside the rectangle bounds.
				pen.Alignment = PenAlignment.Inset;
				// Mark
				_g.DrawRectangle(pen, _recF.X, _recF.Y, _recF.Width, _recF.Height);
				pen.Dispose();
			}
			catch
			{
				Trace.WriteLine("CATCH: RectangleDraw()");
			}
		}

		// タッチライン描画
		public void TouchLineDraw(Graphics _g, PointF _lp1, PointF _lp2)
		{
			try
			{
				// Pen
				Pen pen = new Pen(Color.Black);
				pen.Width = 1;
				pen.Alignment = PenAlignment.Inset;
				// Mark
				_g.DrawLine(pen, _lp1, _lp2);
				pen.Dispose();
			}
			catch
			{
				Trace.WriteLine("CATCH: RectangleDraw()");
			}
		}
		// タッチライン描画 Red
		public void TouchLineDrawRed(Graphics _g, PointF _lp1, PointF _lp2)
		{
			try
			{
				// Pen
				Pen pen = new Pen(Color.Red);
				pen.Width = 1;
				pen.Alignment = PenAlignment.Inset;
				// Mark
				_g.DrawLine(pen, _lp1, _lp2);
				pen.Dispose();
			}
			catch
			{
				Trace.WriteLine("CATCH: RectangleDraw()");
			}
		}

		// 文字列描画
		public void StringDraw(Graphics _g, RectangleF _recF, string _str, FontFamily _fontFamily)
		{
			try
			{
				// std
				StringFormat sf = new StringFormat();
				// Only vertical alignment is set, so text is centred vertically and starts at the
				// near edge of _recF.
				sf.LineAlignment = StringAlignment.Center;
				// Font
				Font fnt = new Font(_fontFamily, 14, FontStyle.Regular);
				// string
				_g.DrawString(_str, fnt, System.Drawing.Brushes.Black, _recF, sf);
				fnt.Dispose();
				sf.Dispose();
			}
			catch
			{
				Trace.WriteLine("CATCH: StringDraw()");
			}
		}

		// マーク描画
		//(Ellipse)
		public void MarkDrawEllipse(Graphics _g, RectangleF _recFOrg, Color _color, float _lineWidth)
		{
			try
			{
				RectangleF recF = _recFOrg;
				// メニューの設定を参照
				int mark_ellipse = MultiMonitorControler.Properties.Settings.Default.CabMarkEllipseOffset;
				// mark位置を新しくする
				if ( 0 < mark_ellipse )
				{
					// With a positive CabMarkEllipseOffset the ellipse shrinks by that offset on
					// each side; both position branches give X + offset and Y + offset, so a
					// rectangle (50,50,100,100) with offset 10 becomes (60,60,80,80).
					PointF pt = _recFOrg.Location;
					SizeF  sz = _recFOrg.Size;
					sz.Width  -= mark_ellipse*2;
					sz.Height -= mark_ellipse*2;
					// ImageInfo.X が 0<x<200 (=true(1))なら mark_ellipse 以上 あるので
					// そこから計算する
					pt.X = (200 > pt.X) ? (pt.X + mark_ellipse) :
											(pt.X + _recFOrg.Size.Width/2 - sz.Width /2);
					pt.Y = (200 > pt.Y) ? (pt.Y + mark_ellipse) :
											(pt.Y + _recFOrg.Size.Height/2 - sz.Height /2);
					recF = new RectangleF(pt, sz);
				}
				// Pen
				Pen pen = new Pen(_color);
				pen.Width = _lineWidth;
				// Inset keeps the ellipse stroke inside recF.
				pen.Alignment = PenAlignment.Inset;
				// Mark
				_g.DrawEllipse(pen, recF);
				pen.Dispose();
			}
			catch
			{
				Trace.WriteLine("CATCH: MarkDrawEllipse()");
			}
		}

		// マーク描画
		//(LineCross)
		public void MarkDrawCrossLine(Graphics _g, RectangleF _recFOrg, Color _color, float _lineWidth, float _lcut, bool _mark)
		{
			try
			{
				RectangleF recF = _recFOrg;
				// crossline(Mark)
				if ( _mark )
				{
					// The same inset rule as the ellipse, using CabMarkCrossOffset, applies only
					// when _mark is true.
					int mark_cross = MultiMonitorControler.Properties.Settings.Default.CabMarkCrossOffset;
					// mark位置を新しくする
					if ( 0 < mark_cross )
					{
						PointF pt = _recFOrg.Location;
						SizeF  sz = _recFOrg.Size;
						sz.Width  -= mark_cross*2;
						sz.Height -= mark_cross*2;
						// ImageInfo.X が 0<x<200 (=true(1))なら mark_cross 以上 あるので
						// そこから計算する
						pt.X = (200 > pt.X) ? (pt.X + mark_cross) :
												(pt.X + _recFOrg.Size.Width/2 - sz.Width /2);
						pt.Y = (200 > pt.Y) ? (pt.Y + mark_cross) :
												(pt.Y + _recFOrg.Size.Height/2 - sz.Height /2);
						recF = new RectangleF(pt, sz);
					}
				}
				// Pen
				Pen pen = new Pen(_color);
				pen.Width = _lineWidth;
				// Center alignment makes the stroke straddle each line.
				pen.Alignment = PenAlignment.Center;
				// Mark
				PointF p1 = new PointF(), p2 = new PointF();
				// _lcut trims both ends of each arm: rectangle (0,0,100,100) with _lcut 10 draws a
				// vertical line from (50,10) to (50,90) and a horizontal one from (10,50) to
				// (90,50).
				p1.X = recF.X + recF.Width /2;
				p1.Y = recF.Y + _lcut;
				p2.X = recF.X + recF.Width /2;
				p2.Y = recF.Y + recF.Height - _lcut;
				_g.DrawLine(pen, p1, p2);	// 縦線
							
				p1.X = recF.X + _lcut;
				p1.Y = recF.Y + recF.Height /2;
				p2.X = recF.X + recF.Width - _lcut;
				p2.Y = recF.Y + recF.Height /2;
				_g.DrawLine(pen, p1, p2);	// 横線
				
				pen.Dispose();
			}
			catch
			{
				Trace.WriteLine("CATCH: MarkDrawCrossLine()");
			}
		}
		// マーク描画
		public void MarkDraw(Graphics _g, RectangleF _recF, int _mode)
		{
			// 4隅マークを異常に拡大すると画面外でRawXYが非常に大きくなる件
			// CenterXYを求める
			PointF cxyF = new PointF();
			// The centre and its raw position are only traced; the drawing below uses _recF
			// itself.
			cxyF.X = _recF.X + _recF.Width /2;
			cxyF.Y = _recF.Y + _recF.Height /2;
			// Raw上のXY
			PointF mxyF = new PointF();
			// ---- OSの画面方向 ----
			// 横
			if ( FormW > FormH )
			{
				mxyF.X = cxyF.X * (RawMaxW / (float)FormW);
				mxyF.Y = cxyF.Y * (RawMaxH / (float)FormH);
			}
			// 縦
			else
			{
				// Portrait swaps axes: raw X comes from the pixel Y and raw Y from the pixel X.
				mxyF.X = cxyF.Y * (RawMaxH / (float)FormH);
				mxyF.Y = cxyF.X * (RawMaxW / (float)FormW);
			}
			Trace.WriteLine("TRACE: MarkDraw() left,top,w,h= " + 
								  _recF.X.ToString("F3").PadLeft(9) +
							"," + _recF.Y.ToString("F3").PadLeft(9) +
							"," + _recF.Width.ToString("F3").PadLeft(9) +
							"," + _recF.Height.ToString("F3").PadLeft(9) +
							" (center x,y)= " + 
							      cxyF.X.ToString("F3").PadLeft(9) + 
							"," + cxyF.Y.ToString("F3").PadLeft(9) +
							" (raw x,y)= " + 
							      mxyF.X.ToString("F3").PadLeft(9) + 
							"," + mxyF.Y.ToString("F3").PadLeft(9)
							);
			// 異常値(暫定対応)
			if ( (0 >= _recF.Width) || (0 >= _recF.Height) )
			{
				// A zero or negative size draws nothing.
				Trace.WriteLine("TRACE: MarkDraw() bat Width or Height !!!");
				return;
			}
			// Mark
			MarkDrawCrossLine(_g, _recF, Color.Red, MarkLineWidth, MarkLineCrossOffset, true);
			// Tap
			MarkDrawEllipse(_g, _recF, Color.Red, MarkLineWidth);
		}
	}
}
