/*
 * Keeps the raw touch points captured during calibration in SaveMax slots, beside a table that
 * says which touch number each slot expects. RawSaveNoEntry fills that table with 0 to SaveMax-1
 * and, for OrientationMonitor 1 to 3, reorders its first four entries. SetSaveRawData then
 * searches the table for a touch number and stores the point in the matching slot, and the Get…No
 * methods run the same lookup in either direction. With the TestCabDummyMode setting on,
 * RawDummyEntry has to run before SetSaveRawData, because SetSaveRawData reads DummyList and only
 * DummyEntry assigns it. SaveCnt counts stores and is cleared by RawSaveReset, not by
 * RawSaveNoEntry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;

namespace Calibration.CabInfo.Data
{
    class CalibrationSaveData
    {
        /// <summary>
        /// Slot count fixed by the constructor; every array here has this length, and every loop
        /// except the one in GetSaveRawDataNo runs up to it.
        /// </summary>
        private int SaveMax;
        /// <summary>
        /// Exclusive upper bound for OrientationMonitor in RawSaveNoEntry; together with the lower
        /// check, only the values 1, 2 and 3 reorder the table.
        /// </summary>
        private int OrientationMax = 4;

        /// <summary>
        /// Maps slot index to touch number; it holds all zeros until RawSaveNoEntry runs, so before
        /// that only touch number 0 finds a slot.
        /// </summary>
        private int[] SaveRawDataNoList;
        /// <summary>
        /// Stored point per slot, indexed the same way as SaveRawDataNoList.
        /// </summary>
        private PointF[] SaveRawDataList;

        /// <summary>
        /// Per-slot override coordinates from DummyEntry; a negative X or Y means the touched value
        /// is kept for that axis. It stays null until DummyEntry runs.
        /// </summary>
        private PointF[] DummyList;

        /// <summary>
        /// A negative _saveMax makes the array allocation throw; the catch only logs, so SaveCnt,
        /// SaveMax and the orientations are set but both arrays stay null.
        /// </summary>
        public CalibrationSaveData(int _saveMax)
        {
            try
            {
                SaveCnt = 0;
                SaveMax = _saveMax;
                OrientationMonitor = 0;
                OrientationDriver = 0;
                SaveRawDataNoList = new int[SaveMax];
                SaveRawDataList = new PointF[SaveMax];
                DummyAll = false;
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationSaveData::CalibrationSaveData()");
            }
        }

        public int OrientationMonitor { get; set; }
        public int OrientationDriver { get; set; }
        public int SaveCnt { get; set; }
        public bool MouseInputMode { get; set; }
        /// <summary>
        /// True after DummyEntry only when no slot has a negative override on either axis, so every
        /// stored coordinate will come from DummyList; RawDummyEntry clears it first.
        /// </summary>
        public bool DummyAll { get; set; }

        /// <summary>
        /// Zeroes every point and SaveCnt but leaves the touch-number table, so an orientation
        /// reorder from RawSaveNoEntry survives a reset.
        /// </summary>
        public void RawSaveReset()
        {
            Trace.WriteLine("TRACE: CalibrationSaveData::RawSaveReset()");
            SaveCnt = 0;
            for (int i = 0; i < SaveMax; i++) {
                SaveRawDataList[i] = new PointF(0.0F, 0.0F);
            }
            return;
        }

        /// <summary>
        /// DummyAll is cleared before the setting check so it reads false whenever dummy mode is
        /// off; _ideal must hold at least 2 * SaveMax values for DummyEntry.
        /// </summary>
        public void RawDummyEntry(UInt16[] _ideal)
        {
            DummyAll = false;
            if (true == MultiMonitorControler.Properties.Settings.Default.TestCabDummyMode) {
                Trace.WriteLine("TRACE: CalibrationSaveData() TestCabDummyMode=" + MultiMonitorControler.Properties.Settings.Default.TestCabDummyMode.ToString());
                DummyEntry(_ideal);
            }
        }

        /// <summary>
        /// Rebuilds the table as identity and zeroes all points, but leaves SaveCnt as it was.
        /// </summary>
        public void RawSaveNoEntry()
        {
            Trace.WriteLine("TRACE: CalibrationSaveData::RawSaveNoEntry()");

            int maxI;
            maxI = SaveMax;
            for (int i = 0; i < maxI; i++) {
                SaveRawDataNoList[i] = i;
                SaveRawDataList[i] = new PointF(0.0F, 0.0F);
            }

            // Example for OrientationMonitor 1: identity [0,1,2,3] becomes [1,3,0,2], so touch
            // number 0 is stored in slot 2 and slot 0 takes touch number 1. Only indices 0 to 3
            // move, which needs a SaveMax of at least 4.
            if ((0 < OrientationMonitor) && (OrientationMax > OrientationMonitor)) {
                Trace.WriteLine("TRACE: CalibrationSaveData::RawSaveNoEntry() OrientationMonitor=" + OrientationMonitor.ToString());
                int[] w;
                // The copy is read while the table is written; permuting in place would read
                // entries that were already overwritten.
                w = new int[maxI];
                for (int i = 0; i < maxI; i++) {
                    w[i] = SaveRawDataNoList[i];
                }
                switch (OrientationMonitor) {
                case 0:
                    Trace.WriteLine("TRACE: CalibrationSaveData::RawSaveNoEntry() Monitor left  roll deg=0");
                    Trace.WriteLine("TRACE: CalibrationSaveData::RawSaveNoEntry() Mouse   right roll deg=0");
                    break;
                case 1:
                    Trace.WriteLine("TRACE: CalibrationSaveData::RawSaveNoEntry() Monitor left  roll deg=90");
                    SaveRawDataNoList[0] = w[1];
                    SaveRawDataNoList[1] = w[3];
                    SaveRawDataNoList[2] = w[0];
                    SaveRawDataNoList[3] = w[2];
                    break;
                case 2:
                    Trace.WriteLine("TRACE: CalibrationSaveData::RawSaveNoEntry() Monitor left  roll deg=180");
                    // Reverses the first four entries: [0,1,2,3] becomes [3,2,1,0].
                    SaveRawDataNoList[0] = w[3];
                    SaveRawDataNoList[1] = w[2];
                    SaveRawDataNoList[2] = w[1];
                    SaveRawDataNoList[3] = w[0];
                    break;
                case 3:
                    Trace.WriteLine("TRACE: CalibrationSaveData::RawSaveNoEntry() Monitor left  roll deg=270");
                    // [0,1,2,3] becomes [2,0,3,1], which is the inverse of the OrientationMonitor
                    // 1 order.
                    SaveRawDataNoList[0] = w[2];
                    SaveRawDataNoList[1] = w[0];
                    SaveRawDataNoList[2] = w[3];
                    SaveRawDataNoList[3] = w[1];
                    break;
                }
                Trace.WriteLine("TRACE: CalibrationSaveData::RawSaveNoEntry() SaveRawDataNoList[0]=" + SaveRawDataNoList[0].ToString());
                Trace.WriteLine("TRACE: CalibrationSaveData::RawSaveNoEntry() SaveRawDataNoList[1]=" + SaveRawDataNoList[1].ToString());
                Trace.WriteLine("TRACE: CalibrationSaveData::RawSaveNoEntry() SaveRawDataNoList[2]=" + SaveRawDataNoList[2].ToString());
                Trace.WriteLine("TRACE: CalibrationSaveData::RawSaveNoEntry() SaveRawDataNoList[3]=" + SaveRawDataNoList[3].ToString());
            }
            return;
        }

        /// <summary>
        /// Forward lookup from slot to touch number. A negative slot returns -1 without indexing,
        /// and an index past the end throws inside the try and also gives -1.
        /// </summary>
        public int GetSaveRawDataNoListNo(int _no)
        {
            int result = -1;
            try
            {
                if (0 <= _no) result = SaveRawDataNoList[_no];
            }
            catch
            {
                Trace.WriteLine("CATCH: GetSaveRawDataNoListNo()");
                result = -1;
            }
            return (result);
        }

        /// <summary>
        /// Reverse lookup from touch number to slot, searching only slots 0 to 3 and returning -1
        /// on a miss. Example: after OrientationMonitor 1 the table starts [1,3,0,2], so _no 3
        /// gives 1.
        /// </summary>
        public int GetSaveRawDataNo(int _no)
        {
            int result;
            result = -1;
            try
            {
                if (0 <= _no)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (_no == SaveRawDataNoList[i])
                        {
                            result = i;
                            break;
                        }
                    }
                }
            }
            catch
            {
                Trace.WriteLine("CATCH: GetSaveRawDataNo()");
                result = -1;
            }
            return (result);
        }

        /// <summary>
        /// Reads a point by slot index; a negative or out-of-range slot gives (0,0), the same value
        /// as an empty slot.
        /// </summary>
        public PointF GetSaveRawData(int _no)
        {
            PointF result;
            result = new PointF(0.0F, 0.0F);
            try
            {
                if (0 <= _no) result = SaveRawDataList[_no];
            }
            catch
            {
                Trace.WriteLine("CATCH: GetSaveRawData()");
                result = new PointF(0.0F, 0.0F);
            }
            return (result);
        }

        /// <summary>
        /// Same reverse lookup as GetSaveRawDataNo but over all SaveMax slots. On a miss it logs
        /// and returns 0, so a caller cannot tell a miss from slot 0 by the value.
        /// </summary>
        public int GetSaveRawDataArrNo(int _no)
        {
            int result;

            result = -1;

            if (0 <= _no) {
                for (int i = 0; i < SaveMax; i++) {
                    if (_no == SaveRawDataNoList[i]) {
                        result = i;
                        break;
                    }
                }
            }

            if (0 > result) {
                Trace.WriteLine("TRACE: ### CalibrationSaveData::GetSaveRawDataArrNo() intarnal error");
                result = 0;
            }

            return (result);
        }

        /// <summary>
        /// The point goes into the slot whose table entry equals _no; an unknown or negative _no
        /// stores nothing and leaves SaveCnt unchanged. SaveCnt rises on every store, including a
        /// repeat of the same touch number.
        /// </summary>
        public void SetSaveRawData(int _no, PointF _rawPoint)
        {
            if (0 <= _no) {
                int i;
                PointF w;

                for (i = 0; i < SaveMax; i++) {
                    if (_no == SaveRawDataNoList[i]) {
                        if (true == MultiMonitorControler.Properties.Settings.Default.TestCabDummyMode) {
                            w = _rawPoint;
                            // Each axis is replaced on its own when its override is non-negative.
                            // Example: input (120, 340) with override (500, -1) stores (500, 340).
                            w.X = (0.0F <= DummyList[i].X) ? DummyList[i].X : w.X;
                            w.Y = (0.0F <= DummyList[i].Y) ? DummyList[i].Y : w.Y;
                            SaveRawDataList[i] = w;
                            SaveCnt++;
                            Trace.WriteLine("TRACE: ### CalibrationSaveData::SetSaveRawData() DummyEntry TouchNo." + _no.ToString() + " AreaNo." + i.ToString() + " InputXY= " + _rawPoint.X.ToString().PadLeft(5, ' ') + "," + _rawPoint.Y.ToString().PadLeft(5, ' ') + " DummyXY= " + SaveRawDataList[i].X.ToString().PadLeft(5, ' ') + "," + SaveRawDataList[i].Y.ToString().PadLeft(5, ' '));
                        } else {
                            SaveRawDataList[i] = _rawPoint;
                            SaveCnt++;
                            Trace.WriteLine("TRACE: ### CalibrationSaveData::SetSaveRawData() Entry TouchNo." + _no.ToString() + " AreaNo." + i.ToString() + " " + SaveRawDataList[i].X.ToString().PadLeft(5, ' ') + "," + SaveRawDataList[i].Y.ToString().PadLeft(5, ' '));
                        }
                        break;
                    }
                }
                // Logs the whole table after each call, including calls that stored nothing.
                for (i = 0; i < SaveMax; i++) {
                    Trace.WriteLine("TRACE: ### CalibrationSaveData::SetSaveRawData() List  TouchNo." + SaveRawDataNoList[i].ToString() + " AreaNo." + i.ToString() + " " + SaveRawDataList[i].X.ToString().PadLeft(5, ' ') + "," + SaveRawDataList[i].Y.ToString().PadLeft(5, ' '));
                }
            }
            return;
        }

        /// <summary>
        /// Direct slot access: there is no table lookup, no SaveCnt change and no range guard, so a
        /// bad index throws to the caller.
        /// </summary>
        public void SetDirectSaveRawDataX(int _index, int _x)
        {
            SaveRawDataList[_index].X = (float)_x;
        }

        public void SetDirectSaveRawDataY(int _index, int _y)
        {
            SaveRawDataList[_index].Y = (float)_y;
        }

        /// <summary>
        /// These readers match the setters above; the index is a slot, not a touch number.
        /// </summary>
        public float GetDirectSaveRawDataX(int _index)
        {
            return (SaveRawDataList[_index].X);
        }

        public float GetDirectSaveRawDataY(int _index)
        {
            return (SaveRawDataList[_index].Y);
        }

        /// <summary>
        /// Builds DummyList in three steps: it seeds every slot from the _ideal pairs, overrides
        /// slots 0 to 3 from the correction settings, then counts negative coordinates to set
        /// DummyAll.
        /// </summary>
        private void DummyEntry(UInt16[] _ideal)
        {
            int dummyPattern;
            PointF[] dummy;
            int dummyIndex;
            int i;
            int j;

            dummyPattern = 0;
            dummy = new PointF[SaveMax];
            dummyIndex = 0;
            i = 0;
            j = 0;
            while (i < SaveMax) {
                // Slot i takes _ideal[2i] as X and _ideal[2i+1] as Y, so slot 2 reads _ideal[4]
                // and _ideal[5].
                dummy[i] = new PointF((float)(_ideal[j]), (float)(_ideal[j + 1]));
                i++;
                j += 2;
            }
            // When an Ideal2Correction flag is false, that axis takes the matching correction
            // setting, or the matching ideal setting if the correction is negative; when the flag
            // is true, the value seeded from _ideal stays. Example: a correction of -1 with an
            // ideal of 200 gives 200; if the ideal is negative too, the axis stays negative and
            // passes the touched value through.
            if (false == MultiMonitorControler.Properties.Settings.Default.TestCabIdeal2Correction_0_X) {
                dummy[dummyIndex].X = (float)(MultiMonitorControler.Properties.Settings.Default.TestCabCorrection_0_X);
                dummy[dummyIndex].X = (0 > dummy[dummyIndex].X) ? MultiMonitorControler.Properties.Settings.Default.TestCabIdeal_0_X : dummy[dummyIndex].X;
            }
            if (false == MultiMonitorControler.Properties.Settings.Default.TestCabIdeal2Correction_0_Y) {
                dummy[dummyIndex].Y = (float)(MultiMonitorControler.Properties.Settings.Default.TestCabCorrection_0_Y);
                dummy[dummyIndex].Y = (0 > dummy[dummyIndex].Y) ? MultiMonitorControler.Properties.Settings.Default.TestCabIdeal_0_Y : dummy[dummyIndex].Y;
            }
            // dummyIndex only advances through 0 to 3, so slots from 4 onward keep their _ideal
            // seed.
            dummyIndex++;
            if (false == MultiMonitorControler.Properties.Settings.Default.TestCabIdeal2Correction_1_X) {
                dummy[dummyIndex].X = (float)(MultiMonitorControler.Properties.Settings.Default.TestCabCorrection_1_X);
                dummy[dummyIndex].X = (0 > dummy[dummyIndex].X) ? MultiMonitorControler.Properties.Settings.Default.TestCabIdeal_1_X : dummy[dummyIndex].X;
            }
            if (false == MultiMonitorControler.Properties.Settings.Default.TestCabIdeal2Correction_1_Y) {
                dummy[dummyIndex].Y = (float)(MultiMonitorControler.Properties.Settings.Default.TestCabCorrection_1_Y);
                dummy[dummyIndex].Y = (0 > dummy[dummyIndex].Y) ? MultiMonitorControler.Properties.Settings.Default.TestCabIdeal_1_Y : dummy[dummyIndex].Y;
            }
            dummyIndex++;
            if (false == MultiMonitorControler.Properties.Settings.Default.TestCabIdeal2Correction_2_X) {
                dummy[dummyIndex].X = (float)(MultiMonitorControler.Properties.Settings.Default.TestCabCorrection_2_X);
                dummy[dummyIndex].X = (0 > dummy[dummyIndex].X) ? MultiMonitorControler.Properties.Settings.Default.TestCabIdeal_2_X : dummy[dummyIndex].X;
            }
            if (false == MultiMonitorControler.Properties.Settings.Default.TestCabIdeal2Correction_2_Y) {
                dummy[dummyIndex].Y = (float)(MultiMonitorControler.Properties.Settings.Default.TestCabCorrection_2_Y);
                dummy[dummyIndex].Y = (0 > dummy[dummyIndex].Y) ? MultiMonitorControler.Properties.Settings.Default.TestCabIdeal_2_Y : dummy[dummyIndex].Y;
            }
            dummyIndex++;
            if (false == MultiMonitorControler.Properties.Settings.Default.TestCabIdeal2Correction_3_X) {
                dummy[dummyIndex].X = (float)(MultiMonitorControler.Properties.Settings.Default.TestCabCorrection_3_X);
                dummy[dummyIndex].X = (0 > dummy[dummyIndex].X) ? MultiMonitorControler.Properties.Settings.Default.TestCabIdeal_3_X : dummy[dummyIndex].X;
            }
            if (false == MultiMonitorControler.Properties.Settings.Default.TestCabIdeal2Correction_3_Y) {
                dummy[dummyIndex].Y = (float)(MultiMonitorControler.Properties.Settings.Default.TestCabCorrection_3_Y);
                dummy[dummyIndex].Y = (0 > dummy[dummyIndex].Y) ? MultiMonitorControler.Properties.Settings.Default.TestCabIdeal_3_Y : dummy[dummyIndex].Y;
            }
            dummyIndex++;
            // A single negative coordinate in any slot makes DummyAll false.
            for (int z = 0; z < SaveMax; z++) {
                dummyPattern += (0 > dummy[z].X) ? 1 : 0;
                dummyPattern += (0 > dummy[z].Y) ? 1 : 0;
            }
            DummyList = dummy;
            DummyAll = (0 < dummyPattern ? false : true);

            return;
        }

    }
}
