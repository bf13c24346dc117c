using System;

using System.Diagnostics;

using System.Windows.Forms;



// Calibration CalibrationControl
namespace Calibration.Control 
{
	/// <summary>
	/// VD_TouchPointCalibration.exe
	/// </summary>
	class CalibrationControl
	{
		// property.UserCancel == true
		private bool bUserCancel;
		// property.UserRetry == true
		private bool bUserRetry;

		// property SetPanelMarkOffset
		private float fMarkOffset;
		// property SetPanelMarkLineWidth
		private float fMarkLineWidth;
		// property SetPanelMarkLineCrossOffset
		private float fMarkLineCrossOffset;

		// CabInfo.CalibrationInfo[]
		private Calibration.CabInfo.CalibrationInfo[]
			PanelList;

		// MultiMonitorControler.TouchDeviceInfo target parameter
		private int TargetNum;
		/// <summary>
		/// Device names passed to MappingEntry; entry i pairs with TPDInfo[i] and with index i of
		/// each panel's mapping arrays.
		/// </summary>
		private string[] TargetList;
		/// <summary>
		/// One entry per mapping target; MappingStart fills displayDevName for each target whose
		/// panel mapping entry reads 1.
		/// </summary>
		private TouchDeviceInfo[] TPDInfo;


		/// <summary>
		/// Program close
		/// </summary>
		public void Close() // VD_TouchPointCalibration_Normal.Closed()
		{
			// Guards against a construction that failed before PanelList was assigned; only the
			// first PanelCnt slots hold panels, so the loop stops there.
			if (PanelList != null)
			{
				for (int i = 0; i < PanelCnt; i++)
				{
					PanelList[i].Close();
				}
			}
		}

		// property bUserCancel, bUserRetry exclusion
		private bool bMarkMode = true;

		/// <summary>
		/// CalibrationControler construct
		/// </summary>
		public CalibrationControl()
		{
			// PanelMax must be set before CabInfoInit, which sizes PanelList from it. PanelCnt
			// must start at 0 because CabInfoInit adds one per screen. Any exception is logged and
			// swallowed, which can leave the object partly built.
			try
			{
				// variable init
				PanelNo = -1;
				PanelMax = 99; // max 99 monitor count
				PanelCnt = 0; // active monitor count

				// CabInfo struct Init
				CabInfoInit();
			}
			catch
			{
				Trace.WriteLine("CATCH: CalibrationControl::CalibrationControl()");
			}
		}

		/// <summary>
		/// Property : var -> all panel property sync (cancel)
		/// </summary>
		public bool UserCancel
		{
			// Copies the flag to each of the first PanelCnt panels so all panel forms share one
			// cancel state; CabStart, CabConfirm and MappingStart set it to true when a panel
			// reports cancel.
			set
			{
				bUserCancel = value;

				for (int i = 0; i < PanelCnt; i++)
				{
					PanelList[i].UserCancel = bUserCancel;
				}
			}
			get { return bUserCancel; }
		}

		/// <summary>
		/// Property : var -> all panel property sync (retry)
		/// </summary>
		public bool UserRetry
		{
			// Same sync as UserCancel; within this class only CabConfirm sets it, when the panel
			// reports a retry.
			set
			{
				bUserRetry = value;

				for (int i = 0; i < PanelCnt; i++)
				{
					PanelList[i].UserRetry = bUserRetry;
				}
			}
			get { return bUserRetry; }
		}

		/// <summary>
		/// Property : process monitor no
		/// </summary>
		public int PanelNo { set; get; }

		/// <summary>
		/// Property : monitor number support max (99)
		/// </summary>
		public int PanelMax { set; get; }

		/// <summary>
		/// Property : calibration monitor number 
		/// </summary>
		public int PanelCnt { set; get; }

		/// <summary>
		/// Property : normal mode : true : sequence, angle mode : false : simple
		/// </summary>
		public bool MarkMode
		{
			// The stored value reaches the panels only when this setter runs; CabInfoInit does not
			// apply it to new panels.
			set
			{
				bMarkMode = value;

				for (int i = 0; i < PanelCnt; i++)
				{
					SetPanelMarkMode(i, bMarkMode);
				}
			}
			get { return bMarkMode; }
		}

		/// <summary>
		/// Property : all panel property sync (sequence mode : mark -> line offset)
		/// </summary>
		public float MarkOffset
		{
			// Like the other Mark* setters, this stores the value and then writes it to each of
			// the first PanelCnt panels; the getter returns the stored value, not a panel's.
			set
			{
				fMarkOffset = value;

				for (int i = 0; i < PanelCnt; i++)
				{
					SetPanelMarkOffset(i, fMarkOffset);
				}
			}
			get { return fMarkOffset; }
		}

		/// <summary>
		/// Property : all panel property sync (calibration mark line width)
		/// </summary>
		public float  MarkLineWidth
		{
			set
			{
				fMarkLineWidth = value;

				for (int i = 0; i < PanelCnt; i++)
				{
					SetPanelMarkLineWidth(i, fMarkLineWidth);
				}
			}
			get { return fMarkLineWidth; }
		}

		/// <summary>
		/// Property : all panel property sync (sequence mode : start mark arrow)
		/// </summary>
		public float MarkLineCrossOffset
		{
			set
			{
				fMarkLineCrossOffset = value;

				for (int i = 0; i < PanelCnt; i++)
				{
					SetPanelMarkLineCrossOffset(i, fMarkLineCrossOffset);
				}
			}
			get { return fMarkLineCrossOffset; }
		}


	/// <summary>
	/// SetPanelMarkMode
	/// </summary>
	/// <param name="_panel"></param>
	/// <param name="_mode"></param>
	public void SetPanelMarkMode(int _panel, bool _mode)
		{
			// Every per-panel helper indexes PanelList directly: _panel must be in 0..PanelCnt-1,
			// or the access throws, or it hits a null slot when the index is between PanelCnt and
			// PanelMax-1.
			PanelList[_panel].MarkMode = _mode;
		}

		/// <summary>
		/// SetPanelMarkOffset
		/// </summary>
		/// <param name="_panel"></param>
		/// <param name="_value"></param>
		public void SetPanelMarkOffset(int _panel, float _value)
		{
			PanelList[_panel].MarkOffset = _value;
		}

		/// <summary>
		/// SetPanelMarkLineWidth
		/// </summary>
		/// <param name="_panel"></param>
		/// <param name="_value"></param>
		public void SetPanelMarkLineWidth(int _panel, float _value)
		{
			PanelList[_panel].MarkLineWidth = _value;
		}

		/// <summary>
		/// SetPanelMarkLineCrossOffset
		/// </summary>
		/// <param name="_panel"></param>
		/// <param name="_value"></param>
		public void SetPanelMarkLineCrossOffset(int _panel, float _value)
		{
			PanelList[_panel].MarkLineCrossOffset = _value;
		}

		/// <summary>
		/// SetPanelXYWH
		/// </summary>
		/// <param name="_panel"></param>
		/// <param name="_x"></param>
		/// <param name="_y"></param>
		/// <param name="_w"></param>
		/// <param name="_h"></param>
		public void SetPanelXYWH(
										int _panel,
										int _x,
										int _y,
										int _w,
										int _h)
		{
			// Form bounds in virtual-screen coordinates, taken from Screen.Bounds in CabInfoInit;
			// GetAreaLimit and the mouse-scale layout read them back.
			PanelList[_panel].FormX = _x;
			PanelList[_panel].FormY = _y;
			PanelList[_panel].FormW = _w;
			PanelList[_panel].FormH = _h;
		}

		/// <summary>
		/// SetRawMaxWH
		/// </summary>
		/// <param name="_panel"></param>
		/// <param name="_w"></param>
		/// <param name="_h"></param>
		public void SetRawMaxWH(
										int _panel,
										int _w,
										int _h)
		{
			PanelList[_panel].RawMaxW = _w;
			PanelList[_panel].RawMaxH = _h;
		}

		/// <summary>
		/// SetRawPointXY
		/// </summary>
		/// <param name="_panel"></param>
		/// <param name="_x"></param>
		/// <param name="_y"></param>
		public void SetRawPointXY(
										int _panel,
										int _x,
										int _y)
		{
			PanelList[_panel].RawPointX = _x;
			PanelList[_panel].RawPointY = _y;
		}

		/// <summary>
		/// SetMouseMaxWH
		/// </summary>
		/// <param name="_panel"></param>
		/// <param name="_w"></param>
		/// <param name="_h"></param>
		public void SetMouseMaxWH(
										int _panel,
										int _w,
										int _h)
		{
			// Panel 0's MouseMaxW and MouseMaxH are the values CabInfoInit passes to
			// MouseScale.Calculation.
			PanelList[_panel].MouseMaxW = _w;
			PanelList[_panel].MouseMaxH = _h;
		}

		/// <summary>
		/// SetMouseAreaXYWH
		/// </summary>
		/// <param name="_panel"></param>
		/// <param name="_x"></param>
		/// <param name="_y"></param>
		/// <param name="_w"></param>
		/// <param name="_h"></param>
		public void SetMouseAreaXYWH(
										int _panel,
										int _x,
										int _y,
										int _w,
										int _h)
		{
			PanelList[_panel].MouseAreaX = _x;
			PanelList[_panel].MouseAreaY = _y;
			PanelList[_panel].MouseAreaW = _w;
			PanelList[_panel].MouseAreaH = _h;
		}

		/// <summary>
		/// SetOrientationMonitor
		/// </summary>
		/// <param name="_panel"></param>
		/// <param name="_orientation"></param>
		public void SetOrientationMonitor(
										int _panel,
										int _orientation)
		{
			PanelList[_panel].OrientationMonitor = _orientation;
		}

		/// <summary>
		/// SetOrientationDriver
		/// </summary>
		/// <param name="_panel"></param>
		/// <param name="_orientation"></param>
		public void SetOrientationDriver(
										int _panel,
										int _orientation)
		{
			// CabStart forces this to 0 for a panel whose MouseInputMode is false.
			PanelList[_panel].OrientationDriver = _orientation;
		}

		/// <summary>
		/// SetDisplayDevName
		/// </summary>
		/// <param name="_panel"></param>
		/// <param name="_displayDevName"></param>
		public void SetDisplayDevName(
										int _panel,
										string _displayDevName)
		{
			// CabStart and CabConfirmEntry find their panel by comparing against this name, and
			// MappingStart copies it onto the targets that were assigned.
			PanelList[_panel].DisplayDevName = _displayDevName;
		}
		/// <summary>
		/// GetDisplayDevName
		/// </summary>
		/// <param name="_panel"></param>
		/// <returns></returns>
		public string GetDisplayDevName(
										int _panel)
		{
			return PanelList[_panel].DisplayDevName;
		}

		/// <summary>
		/// SetTouchDeviceSymbol
		/// </summary>
		/// <param name="_panel"></param>
		/// <param name="_touchDeviceSymbol"></param>
		public void SetTouchDeviceSymbol(
										int _panel,
										string _touchDeviceSymbol)
		{
			PanelList[_panel].TouchDeviceSymbol = _touchDeviceSymbol;
		}

		/// <summary>
		/// SetMonitorDevName
		/// </summary>
		/// <param name="_panel"></param>
		/// <param name="_monitorDevName"></param>
		public void SetMonitorDevName(
										int _panel,
										string _monitorDevName)
		{
			PanelList[_panel].MonitorDevName = _monitorDevName;
		}

		/// <summary>
		/// GetMonitorDevName
		/// </summary>
		/// <param name="_panel"></param>
		/// <returns></returns>
		public string  GetMonitorDevName(
										int _panel)
		{
			return PanelList[_panel].MonitorDevName;
		}

		/// <summary>
		/// GetAreaLimit
		/// </summary>
		/// <param name="_x"></param>
		/// <param name="_y"></param>
		/// <param name="_w"></param>
		/// <param name="_h"></param>
		public void GetAreaLimit(
										ref int _x,
										ref int _y,
										ref int _w,
										ref int _h)
		{
			// The accumulators start at 0, so the returned box always includes the origin. With
			// panels (0,0,1920,1080) and (-1280,0,1280,1024), the loop gives x=-1280, right=1920,
			// y=0 and bottom=1080, so _w=3200 and _h=1080. With no panels, all four outputs are 0.
			int x = 0, Xw = 0, y = 0, Xh = 0;

			for (int i = 0; i < PanelCnt; i++)
			{
				int nextX = PanelList[i].FormX;
				int nextXw = PanelList[i].FormX + PanelList[i].FormW;
				int nextY = PanelList[i].FormY;
				int nextXh = PanelList[i].FormY + PanelList[i].FormH;

				x = (x > nextX) ? nextX : x;
				Xw = (Xw < nextXw) ? nextXw : Xw;

				y = (y > nextY) ? nextY : y;
				Xh = (Xh < nextXh) ? nextXh : Xh;
			}
				_x = x;
				_y = y;
				_w = Xw - x;
				_h = Xh - y;
		}

		/// <summary>
		/// GetSaveCnt
		/// </summary>
		/// <param name="_panel"></param>
		/// <returns></returns>
		public int GetSaveCnt(
										int _panel)
		{
			return PanelList[_panel].GetSaveCnt();
		}

		/// <summary>
		/// GetCorrection
		/// </summary>
		/// <param name="_panel"></param>
		/// <returns></returns>
		public ushort[] GetCorrection(
										int _panel)
		{
			// Whatever the panel's getCorrection yields; CabRegEntry stores the same property to
			// the registry as CorrectionEntry.
			return PanelList[_panel].getCorrection;
		}

		/// <summary>
		/// GetIdeal
		/// </summary>
		/// <param name="_panel"></param>
		/// <returns></returns>
		public ushort[] GetIdeal(
										int _panel)
		{
			return PanelList[_panel].getIdeal;
		}

		/// <summary>
		/// GetMonitorMapping
		/// </summary>
		/// <param name="_panel"></param>
		/// <returns></returns>
		public ushort[] GetMonitorMapping(
										int _panel)
		{
			// The left/top/right/bottom mouse-scale values that CabInfoInit computed for this
			// panel.
			return PanelList[_panel].MouseScaleLTRB;
		}

		/// <summary>
		/// MappingTouchList
		/// </summary>
		/// <param name="_panel"></param>
		/// <returns></returns>
		public int[] GetMappingTouchList(
										int _panel)
		{
			// After MappingStart, an entry equal to 1 at index i marks target i as assigned to
			// this panel.
			return PanelList[_panel].MappingTouchList;
		}


		/// <summary>
		/// CabEntry
		/// </summary>
		/// <param name="_mouseInputMode"></param>
		/// <returns></returns>
		public bool CabEntry(
										bool _mouseInputMode)
		{
			// Returns true only if at least one panel was prepared and none threw, so PanelCnt 0
			// gives false; a throw part-way leaves the earlier panels already prepared.
			bool ret = false;

			try
			{
				for (int i = 0; i < PanelCnt; i++)
				{
					PanelList[i].MouseInputMode = _mouseInputMode;
					PanelList[i].MappingMode = false;
					PanelList[i].PanelControlReset(false);
					PanelList[i].PanelInfoEntry();
					ret = true;
				}
			}
			catch
			{
				Trace.WriteLine("CATCH: CalibrationControl::CabEntry()");
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// CabStart
		/// </summary>
		/// <param name="_displayDevName"></param>
		/// <param name="_regKey"></param>
		/// <param name="_touctDeviceSymbol"></param>
		/// <returns></returns>
		public bool CabStart(
										string _displayDevName,
										string _regKey,
										string _touctDeviceSymbol)
		{
			bool ret = false;

			// The last panel whose device name matches, ignoring case, wins. If none matches,
			// PanelNo is -1.
			PanelNo = -1;
			for (int i = 0; i < PanelCnt; i++)
			{
				if (MultiMonitorControler.Misc.CompareStringToUpper(_displayDevName, PanelList[i].DisplayDevName) == true)
				{
					PanelNo = i;
				}
			}

			// If no panel matched, p is -1 and the first PanelList[p] access throws, so the catch
			// returns false without touching any panel.
			try
			{
				int p = PanelNo;

				Trace.WriteLine(
					"TRACE: CalibrationControl::CabStart() Panel=" + p.ToString());

				PanelList[p].RegKey = _regKey;
				PanelList[p].TouchDeviceSymbol = _touctDeviceSymbol;

				if (PanelList[p].MouseInputMode == false) // mouse input disable
				{
					SetOrientationDriver(p, 0);
				}

				// This pass runs with ConfirmTouchPointImage off; CabConfirm later shows the same
				// panel with it on.
				PanelList[p].ConfirmMode = true;
				PanelList[p].ConfirmTouchPointImage = false;
				PanelList[p].PanelControlReset(true);
				PanelList[p].PanelShow();

				Trace.WriteLine(
					"TRACE: CalibrationControl::CabStart() while(1) START");
				// Blocks the caller while keeping the UI alive: DoEvents pumps window messages so
				// the panel form can handle input and clear PanelActive, and the 10 ms sleep keeps
				// the poll from spinning.
				while (PanelList[p].PanelActive == true)
				{
					System.Windows.Forms.Application.DoEvents();
					System.Threading.Thread.Sleep(10);
				}
				Trace.WriteLine(
					"TRACE: CalibrationControl::CabStart() while(1) END" +
					" CANCEL=" + PanelList[p].UserCancel.ToString() +
					" NEXT=" + PanelList[p].FormNext.ToString() +
					" SAVE=" + PanelList[p].GetSaveCnt().ToString()
					);

				// Cancel is checked before FormNext. Success needs FormNext with exactly four
				// saved points; FormNext with any other count is handled as a cancel. Every other
				// close hides the panel and returns false.
				if (PanelList[p].UserCancel == true)
				{
					// Setting the property rather than the field pushes the cancel to every panel.
					UserCancel = true;
					PanelList[p].PanelHide();
				}
				else if (PanelList[p].FormNext == true)
				{
					if (4 == PanelList[p].GetSaveCnt())
					{
						ret = true;
					}
					else // This status is anomaly
					{
						UserCancel = true;
						PanelList[p].PanelHide();
					}
				}
				else // (PanelList[p].FormNext == false)
				{
					PanelList[p].PanelHide();
				}
			}
			catch
			{
				Trace.WriteLine("CATCH: CalibrationControl::CabStart()");
				ret = false;
				// Only a panel that was found is deactivated and hidden; clearing PanelActive
				// keeps a later poll on it from waiting.
				if (0 <= PanelNo)
				{
					PanelList[PanelNo].PanelActive = false;
					PanelList[PanelNo].PanelHide();
				}
			}

			return ret;
		}

		/// <summary>
		/// CabConfirmEntry
		/// </summary>
		/// <param name="_displayDevName"></param>
		/// <param name="_regKey"></param>
		/// <param name="_touctDeviceSymbol"></param>
		public void CabConfirmEntry(
										string _displayDevName,
										string _regKey,
										string _touctDeviceSymbol)
		{
			// Finds the panel the same way CabStart does; the index stays in PanelNo for
			// CabConfirm and CabUpdate.
			PanelNo = -1;
			for(int i = 0; i < PanelCnt; i++)
			{
				if(MultiMonitorControler.Misc.CompareStringToUpper(
					_displayDevName,PanelList[i].DisplayDevName))
				{
					PanelNo = i;
				}
			}

			try
			{
				int p = PanelNo;

				Trace.WriteLine(
					"TRACE: CalibrationControl::CabConfirmEntry() Panel=" + p.ToString());

				PanelList[p].RegKey = _regKey;
				PanelList[p].TouchDeviceSymbol = _touctDeviceSymbol;

				// Declares four saved points, which matches the four (x,y) pairs copied below and
				// the count CabStart requires for success.
				PanelList[p].SetDirectSaveCnt(
					4);
				// Reads the entries stored under the panel's RegKey, which CabRegEntry writes.
				MultiMonitorControler.RegstryAccess.DriverRegAccessParts reg
					= new MultiMonitorControler.RegstryAccess.DriverRegAccessParts(
						PanelList[p].RegKey, "");
				// 1st round register calibration data
				ushort[] holdCorrection = reg.CorrectionEntry;

				// 2nd round compare for no touched area
				ushort[] compareIdeal = reg.IdealEntry;

				// confirmation mode 1st round unit_test_program's check
				ushort[] x0r90_corrected_rawdata;

				// With TestCorrectionRotationMode nonzero, CorrectionOriginalEntry, which
				// CabRegEntry writes in the same mode, replaces CorrectionEntry whenever the
				// registry returns it.
				if (MultiMonitorControler.Properties.Settings.Default.TestCorrectionRotationMode
					!= 0)
				{
					Trace.WriteLine(
						"TRACE: CalibrationControl::CabConfirmEntry() TestCorrectionRotationMode=" +
						MultiMonitorControler.Properties.Settings.Default.TestCorrectionRotationMode.ToString());
						x0r90_corrected_rawdata
							= reg.CorrectionOriginalEntry;

						if(x0r90_corrected_rawdata != null)
						{
							holdCorrection =x0r90_corrected_rawdata;
						}
				}

				int i = 0;

				// holdCorrection is laid out as x0,y0,x1,y1,...; point i takes elements 2i and
				// 2i+1, so point 2 uses [4] and [5]. With fewer than eight values it throws, the
				// catch only logs, and PanelNo stays set.
				for (i = 0; i < 4; i++)
				{
					PanelList[p].SetDirectSaveRawDataX(i, holdCorrection[i * 2 + 0]);
					PanelList[p].SetDirectSaveRawDataY(i, holdCorrection[i * 2 + 1]);
				}
				
				i = 0;
				
				for (int cnt = 0; cnt < 4; cnt++)
				{
					Trace.WriteLine(
						"TRACE: CalibrationControl::CabConfirmEntry()" +
						" [" + cnt.ToString() + "]" +
						" x,y = " + holdCorrection[i].ToString().PadLeft(5, ' ') +
						"," + holdCorrection[i+1].ToString().PadLeft(5, ' '));
					i += 2;
				}
			}
			catch
			{
				Trace.WriteLine("CATCH: CalibrationControl::CabConfirmEntry()");
			}
		}

		/// <summary>
		/// CabConfirm
		/// </summary>
		/// <param name="_confirmMode"></param>
		/// <returns></returns>
		public bool CabConfirm(
										bool _confirmMode)
		{
			bool ret = false;
			try
			{
				// Relies on PanelNo set by CabConfirmEntry or CabStart; with -1 the access throws
				// and false is returned.
				int p = PanelNo;

				Trace.WriteLine(
					"TRACE: CalibrationControl::CabConfirm() Panel=" + p.ToString());

				PanelList[p].ConfirmMode = _confirmMode;
				PanelList[p].ConfirmTouchPointImage = true;
				PanelList[p].PanelControlReset(true);
				PanelList[p].PanelShow();

				// PanelList[p].ConfirmMode == true confirmation mode
				// 1st round : calibration   use PanelList[p].SetDirectSaveRawDataX()
				// 2nd round : confirmation  use PanelList[p].SetIdealData()

				Trace.WriteLine(
					"TRACE: CalibrationControl::CabConfirm() while(1) START");
				while (PanelList[p].PanelActive == true)
				{
					System.Windows.Forms.Application.DoEvents();
					System.Threading.Thread.Sleep(10);
				}
				Trace.WriteLine(
					"TRACE: CalibrationControl::CabConfirm() while(1) END" +
					" NEXT=" + PanelList[p].FormNext.ToString() +
					" SAVE=" + PanelList[p].GetSaveCnt().ToString()
					);
				// The user's choice is read only when ConfirmMode is true after the panel closes:
				// cancel is checked first, then retry, then next. Retry leaves the panel shown,
				// sets UserRetry on all panels and returns false; next hides the panel and returns
				// true.
				if (PanelList[p].ConfirmMode == true)
				{
					if (PanelList[PanelNo].UserCancel == true)
					{
						UserCancel = true;
						PanelList[p].PanelHide();
					}
					else if (PanelList[PanelNo].UserRetry == true)
					{
						UserRetry = true;
					}
					else if (PanelList[PanelNo].FormNext == true)
					{
						PanelList[p].PanelHide();
						ret = true;
					}
					else // (PanelList[PanelNo].FormNext == false)
					{
						PanelList[p].PanelHide();
					}
				}
				else // (PanelList[p].ConfirmMode == false)
				{
					PanelList[p].PanelHide();
				}
			}
			catch
			{
				Trace.WriteLine("CATCH: CalibrationControl::CabConfirm()");
				ret = false;
				if (0 <= PanelNo)
				{
					PanelList[PanelNo].PanelActive = false;
					PanelList[PanelNo].PanelHide();
				}
			}

			return ret;
		}

		/// <summary>
		/// CabUpdate
		/// </summary>
		/// <returns></returns>
		public bool CabUpdate()
		{
			bool ret = false;

			try
			{
				// Writes the results of the panel chosen by the last CabStart or CabConfirmEntry
				// under the RegKey stored on it; any exception, including one from PanelNo -1,
				// yields false.
				ret = CabRegEntry(PanelNo, PanelList[PanelNo].RegKey);
			}
			catch
			{
				Trace.WriteLine("CATCH: CalibrationControl::CabUpdate()");
				ret = false;
			}

			return ret;
		}


		/// <summary>
		/// MappingEntry
		/// </summary>
		/// <param name="_targetNum"></param>
		/// <param name="_targetList"></param>
		/// <returns></returns>
		public bool MappingEntry(
										int _targetNum,
										string[] _targetList)
		{
			bool ret = false;

			// Kept for MappingStart, which reads TargetNum and TPDInfo after each panel closes.
			this.TargetNum = _targetNum;
			this.TargetList = _targetList;

			try
			{
				// Sized at least 1, so a TargetNum of zero or less still allocates and the loop
				// adds nothing. If _targetList has fewer names than TargetNum, the loop throws and
				// the catch returns false.
				TPDInfo = new TouchDeviceInfo[0<this.TargetNum?this.TargetNum:1];
				for(int i = 0; i < this.TargetNum; i++)
				{
					TPDInfo[i] = new TouchDeviceInfo(this.TargetList[i],true);
				}

				for (int p = 0; p < PanelCnt; p++)
				{
					PanelList[p].MouseInputMode = true;
					PanelList[p].MappingMode = true;
					PanelList[p].PanelControlReset(false);

					/////////////////////////////////////////////
					string[] targetArray = new string[0<this.TargetNum?this.TargetNum:1];
					string[] targetToDevnameArray = new string[0<this.TargetNum?this.TargetNum:1];
					int[] monitorMappingList = new int[0<this.TargetNum?this.TargetNum:1];
					// inificant value [0] - not use
					targetArray[0] = "dummy";
					// Slot 0 keeps these placeholder values only when TargetNum is zero or less;
					// otherwise the loop below overwrites them.
					targetToDevnameArray[0] = "dummy";
					monitorMappingList[0] = 0; // 0 unallocated
					// target value
					for(int i = 0; i < this.TargetNum; i++)
					{
						targetArray[i] = TPDInfo[i].touchDeviceSymbol;
						targetToDevnameArray[i] = this.TargetList[i];
						// Every target starts at 0; MappingStart reads a 1 here, after the panel
						// closes, as that target being assigned to this panel.
						monitorMappingList[i] = 0; // 0 unallocated
					}

					// Each panel gets freshly allocated arrays, so choices made on one panel don't
					// appear in another panel's lists.
					PanelList[p].MappingTargetNum = this.TargetNum;
					PanelList[p].MappingTargetList = targetArray;
					PanelList[p].MappingTargetDevNameList =  targetToDevnameArray;
					PanelList[p].MappingTouchList = monitorMappingList;
					/////////////////////////////////////////////

					ret = true;
				}
			}
			catch
			{
				Trace.WriteLine("CATCH: CalibrationControl::MappingEntry()");
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// MappingStart
		/// </summary>
		/// <returns></returns>
		public bool MappingStart()
		{
			bool ret = false;

			try
			{
				// Panels are shown one at a time in PanelList order; PanelNo tracks the current
				// one so the catch can hide it.
				for (int p = 0; p < PanelCnt; p++)
				{
					PanelNo = p;

					Trace.WriteLine(
						"TRACE: CalibrationControl::MappingStart() Panel=" + p.ToString());

					PanelList[p].PanelControlReset(true);
					PanelList[p].PanelShow();

					Trace.WriteLine(
						"TRACE: CalibrationControl::MappingStart() while(1) START");
					while (PanelList[p].PanelActive == true)
					{
						System.Windows.Forms.Application.DoEvents();
						System.Threading.Thread.Sleep(10);
					}
					Trace.WriteLine(
						"TRACE: CalibrationControl::MappingStart() while(1) END" +
						" NEXT=" + PanelList[p].FormNext.ToString() +
						" SAVE=" + PanelList[p].GetSaveCnt().ToString()
						);

					// A cancel ends the whole run, and later panels are never shown.
					if (PanelList[p].UserCancel == true)
					{
						UserCancel = true;									// set property UserCancel = true;
						PanelList[p].PanelHide();
						ret = false;
						break;
					}

					if (PanelList[p].FormNext == true)
					{
						PanelList[p].PanelHide();
						// target num
						for (int i = 0; i < this.TargetNum; i++)
						{
							// set DevName
							if (1 == PanelList[p].MappingTouchList[i])
							{
								// A target assigned on several panels ends with the last panel's
								// name, because later panels overwrite displayDevName.
								TPDInfo[i].displayDevName = PanelList[p].DisplayDevName;

								Trace.WriteLine(
									"TRACE: MappingStart() PanelList[" + p.ToString() +
									"] target[" + i.ToString() +
									"] DisplayDevName=[" + PanelList[p].DisplayDevName + "]");


								Trace.WriteLine(
									"TRACE: MappingStart() PanelList[" + p.ToString() +
									"] target[" + i.ToString() +
									"] MappingTarget=[" + PanelList[p].MappingTargetList[i] + "]");
							}
						}
						// The method returns true only when every panel closed with FormNext; any
						// later cancel or other close sets ret back to false.
						ret = true;
					}
					else // (PanelList[p].FormNext == false)
					{
						PanelList[p].PanelHide();
						ret = false;
						break;
					}
				}
			}
			catch
			{
				Trace.WriteLine("CATCH: CalibrationControl::MappingStart()");
				ret = false;
				if (0 <= PanelNo)
				{
					PanelList[PanelNo].PanelActive = false;			// panel OSD cancel
					PanelList[PanelNo].PanelHide();					// panel OSD form hide
				}
			}

			return ret;
		}


		/// <summary>
		/// CabInfoInit
		/// </summary>
		private void CabInfoInit()
		{
			// Sized to PanelMax; only the first PanelCnt slots receive panels, one per screen.
			PanelList = new Calibration.CabInfo.CalibrationInfo[PanelMax];

			System.Windows.Forms.Screen[] screens
				= System.Windows.Forms.Screen.AllScreens;
			int[] PanelStandOrientation = new int[screens.Length];
			int[] DriverStandOrientation = new int[screens.Length];


			Trace.WriteLine("LOG: CabInfoInit() step1");
			for (int i = 0; i < screens.Length; i++)
			{
				Trace.WriteLine(
					"LOG: screen[" + i.ToString() +
					"].DeviceName=[" +
					MultiMonitorControler.Misc.ScreenClassCutDeviceName(screens[i].DeviceName) +
					"]");
			}

			// Sorting by screen center makes the panel index follow the screen layout rather than
			// enumeration order.
			SortScreen sortS = new SortScreen();
			Screen[] ss = sortS.Sort(screens);

			Trace.WriteLine("LOG: CabInfoInit() step2");
			for (int i = 0; i < ss.Length; i++)
			{
				Trace.WriteLine(
					"LOG: screen[" + i.ToString() +
					"].DeviceName=[" +
					MultiMonitorControler.Misc.ScreenClassCutDeviceName(ss[i].DeviceName) +
					"]");
			}



			for (int i = 0; i < ss.Length; i++)
			{
				// Both orientations start at 0 (normal) for every screen.
				PanelStandOrientation[i] = 0;		// 0:normal 1:90deg 2:180deg 3:270deg
				DriverStandOrientation[i] = 0;		// 0:normal 1:90deg 2:180deg 3:270deg

				// Screens beyond PanelMax get no panel, and PanelCnt counts only the panels
				// created.
				if(PanelMax > i)
				{
					PanelList[i] = new Calibration.CabInfo.CalibrationInfo();
					SetPanelXYWH(i,ss[i].Bounds.Left,ss[i].Bounds.Top,ss[i].Bounds.Width,ss[i].Bounds.Height);
					SetOrientationMonitor(i,PanelStandOrientation[i]);
					SetOrientationDriver(i, DriverStandOrientation[i]);
					SetDisplayDevName(i,MultiMonitorControler.Misc.ScreenClassCutDeviceName(ss[i].DeviceName));
					PanelCnt += 1;
				}
			}

			Trace.WriteLine("LOG: CabInfoInit() step3");
			for (int i = 0; i < ss.Length; i++)
			{
				Trace.WriteLine(
					"LOG: screen[" + i.ToString() +
					"].DeviceName=[" +
					MultiMonitorControler.Misc.ScreenClassCutDeviceName(ss[i].DeviceName) +
					"]");
			}

			for (int i = 0; i < ss.Length; i++)
			{
				Trace.WriteLine(
					"LOG: GetDisplayDevName(" + i.ToString() +
					")=[" +
					GetDisplayDevName(i) +
					"]");
			}

			// Entries take a 1-based index and short coordinates, so each bound must fit in
			// -32768..32767.
			Calibration.Mouse.MouseScale.DesctopLayout[] list 
				= new Calibration.Mouse.MouseScale.DesctopLayout[PanelCnt];
			for (int i = 0; i < PanelCnt; i++)
			{
				list[i].index = (short)(i + 1);
				list[i].x = (short)PanelList[i].FormX;
				list[i].y = (short)PanelList[i].FormY;
				list[i].width = (short)PanelList[i].FormW;
				list[i].height = (short)PanelList[i].FormH;
			}

			Calibration.Mouse.MouseScale mouseScale = new Calibration.Mouse.MouseScale();
			// Calculation writes its results into the list entries, which are then copied out per
			// panel; panel 0's MouseMaxW and MouseMaxH are the only scale passed in.
			mouseScale.Calculation(list, PanelList[0].MouseMaxW, PanelList[0].MouseMaxH);
			for (int i = 0; i < PanelCnt; i++)
			{
				ushort[] localLTRB = new ushort[4];
				localLTRB[0] = list[i].reft_X;
				localLTRB[1] = list[i].reft_Y;
				localLTRB[2] = list[i].right_X;
				localLTRB[3] = list[i].right_Y;
				PanelList[i].MouseScaleLTRB = localLTRB;
			}
		}


		/// <summary>
		/// CabRegEntry
		/// </summary>
		/// <param name="_panel"></param>
		/// <param name="_regKey"></param>
		/// <returns></returns>
		private bool CabRegEntry(
										int _panel,
										string _regKey)
		{
			// Stores the panel's correction and ideal data under _regKey. Any of Adjustment,
			// InvertedX, InvertedY or Rotation that reads back negative is treated as empty and
			// set to 1, 0, 0 and 0 respectively; non-negative values are left as they are. Returns
			// true whenever nothing throws.
			bool ret = false;

			MultiMonitorControler.RegstryAccess.DriverRegAccessParts reg =
				new MultiMonitorControler.RegstryAccess.DriverRegAccessParts(_regKey,"");

			reg.CorrectionEntry = PanelList[_panel].getCorrection;

			reg.IdealEntry = PanelList[_panel].getIdeal;
			if(MultiMonitorControler.Properties.Settings.Default.TestCorrectionRotationMode
				!= 0)
			{
				Trace.WriteLine(
					"TRACE: CalibrationControl::CabRegEntry() TestCorrectionRotationMode=" +
					MultiMonitorControler.Properties.Settings.Default.TestCorrectionRotationMode.ToString());
				reg.CorrectionOriginalEntry = PanelList[_panel].getCorrectionOriginal;
			}
			
			int Adjustment	= reg.AdjustmentEntry;
			int Inverted_X	= reg.InvertedXEntry;
			int Inverted_Y	= reg.InvertedYEntry;
			int Rotation	= reg.RotationEntry;

			////////////////////////////////////////////
			// empty reg entry
			if (0 > Adjustment)
			{
				reg.AdjustmentEntry	= 1;		// util system define device status : inverted-XY
			}

			if (0 > Inverted_X)
			{
				reg.InvertedXEntry	= 0;		// For the time being, it is "disable" always.
			}

			if (0 > Inverted_Y)
			{
				reg.InvertedYEntry	= 0;		// For the time being, it is "disable" always.
			}

			if (0 > Rotation)
			{
				reg.RotationEntry	= 0;		// Default
			}
			////////////////////////////////////////////

			ret = true;

			return ret;
		}

	}
}
