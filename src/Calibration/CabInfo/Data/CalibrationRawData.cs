/*
 * Splits a raw coordinate range of RawMaxW by RawMaxH into four equal quadrant rectangles and lets
 * callers look one up by an assigned area number. Use them in this order: construct with a slot
 * count, set RawMaxW and RawMaxH, call RawAreaEntry to lay out the rectangles, map slots to
 * numbers with SetRawAreaNo, then query with GetRawArea. CalibrationRawData only carries a nested
 * record of an id, a status and a point.
 */
using System.Drawing;
using MultiMonitorControler;
using MultiMonitorControler.Properties;

namespace Calibration.CabInfo.Data
{
    class CalibrationRawData
    {
        public CalibrationRawData() {
            //NOP
        }

        /// <summary>
        /// Plain record of an id, a status value and an integer x/y position.
        /// </summary>
        public struct tgEETI{
            public int id;
            public int status;
            public int x;
            public int y;
        }
    }

    class CalibrationRawArea
    {
        int AreaMax;
        /// <summary>
        /// Area number assigned to each slot. Slots never given a number stay 0, so GetRawArea(0)
        /// matches the first slot whose number is still 0.
        /// </summary>
        int[] RawAreaNoList;
        /// <summary>
        /// Rectangle for each slot, filled by RawAreaEntry; slot i pairs with RawAreaNoList[i].
        /// </summary>
        RectangleF[] RawAreaList;
        
        public CalibrationRawArea(int _areaMax) {
            // A negative _areaMax makes the array allocation throw; the catch only traces, so both
            // lists stay null.
            try {
                this.AreaMax = _areaMax;
                this.RawAreaNoList = new int[AreaMax];
                this.RawAreaList = new RectangleF[AreaMax];
            }
            catch {
                System.Diagnostics.Trace.WriteLine("CATCH: CalibrationRawArea::CalibrationRawArea()");
            }
        }

        public float RawMaxW { get; set; }
        public float RawMaxH { get; set; }

        public void RawAreaEntry() {
           //エリア登録
            PointF posRawOrigin = new PointF(0, 0);
            SizeF sizeRawMaxLimit = new SizeF(this.RawMaxW, this.RawMaxH);
            // Each quadrant is half the range on each axis; for example, RawMaxW 800 and RawMaxH
            // 600 give quadrants of 400 x 300.
            SizeF sizeRawArea = new SizeF(sizeRawMaxLimit.Width / 2,
                                          sizeRawMaxLimit.Height / 2);

            float floatX = posRawOrigin.X;
            float floatY = posRawOrigin.Y;
            // floatW and floatH are the left and top edges of the right and lower halves; with 800
            // x 600 they are 400 and 300, giving locations (0,0), (400,0), (0,300) and (400,300).
            float floatW = floatX + (sizeRawMaxLimit.Width - sizeRawArea.Width);
            float floatH = floatY + (sizeRawMaxLimit.Height - sizeRawArea.Height);

            // Four slots are always written, so AreaMax must be at least 4 or the indexing throws.
            int iArea = 0;
            //AreaNo=0
            this.RawAreaList[iArea].Location = new PointF(floatX, floatY);
            iArea++;
            //AreaNo=1
            this.RawAreaList[iArea].Location = new PointF(floatW, floatY);
            iArea++;
            //AreaNo=2
            this.RawAreaList[iArea].Location = new PointF(floatX, floatH);
            iArea++;
            //AreaNo=3
            this.RawAreaList[iArea].Location = new PointF(floatW, floatH);
            iArea++;

            for (int i = 0; i < iArea; i++) {
                this.RawAreaList[i].Size = new SizeF(sizeRawArea.Width, sizeRawArea.Height);
            }

            for (int i = 0; i < iArea; i++) {
                System.Diagnostics.Trace.WriteLine("TRACE: ### CalibrationRawArea::RawAreaEntry() RawAreaList  AreaNo." +
                                                              i.ToString() + " " +
                                                              this.RawAreaList[i].X.ToString().PadLeft(5, ' ') + "," +
                                                              this.RawAreaList[i].Y.ToString().PadLeft(5, ' '));
            }
        }

        /// <summary>
        /// Assigns area number _area to slot _no; _no must be below AreaMax.
        /// </summary>
        public void SetRawAreaNo(int _no, int _area) {
            this.RawAreaNoList[_no] = _area;
        }

        /// <summary>
        /// Scans the four slots for the first whose assigned number equals _no and returns its
        /// rectangle. A negative _no, no match, or an exception such as unallocated lists yields an
        /// empty rectangle at (0,0).
        /// </summary>
        public RectangleF GetRawArea(int _no) {
            RectangleF ret = new RectangleF(0, 0, 0, 0);
            try {
                if (0 <= _no) {
                    for (int i = 0; i < 4; i++) {
                        if (_no == this.RawAreaNoList[i]) {
                            ret = this.RawAreaList[i];
                            break;
                        }
                    }
                }
            }
            catch {
                System.Diagnostics.Trace.WriteLine("CATCH: ### CalibrationRawArea::GetRawArea()");
            }
            return ret;
        }
    }

}
