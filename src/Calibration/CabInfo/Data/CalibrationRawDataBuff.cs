/*
 * Keeps a fixed-size buffer of touch samples (id, status, x, y) for calibration. Its capacity is
 * read from settings in the constructor: the sampling count, at least 2, plus the top and bottom
 * cut counts. SetSaveRawDataBuff appends samples. Depending on CabSamplingMode, a full buffer
 * either stops taking samples or wraps around and overwrites the oldest. GetSaveRawDataBuff reads
 * samples back by position, oldest first, and getRawDataBuffCnt tells how many positions can be
 * read.
 */
using System.Diagnostics;
using MultiMonitorControler.Properties;

namespace Calibration.CabInfo.Data
{
    class CalibrationRawDataBuff
    {
        int RawDataBuffCnt;
        int RawDataBuffLoopCnt;
        int RawDataBuffMax = 0x02;
        int RawDataBuffCutTop;
        int RawDataBuffCutBottom;
        CalibrationRawData.tgEETI[] RawDataBuff;

        public CalibrationRawDataBuff()
        {
            try
            {
                RawDataBuffMax = Settings.Default.CabSamplingMax;
                // Values of 1 or less become 2, so a setting of 0 still gives a two-slot core
                // before the cut counts are added.
                RawDataBuffMax = 1 < RawDataBuffMax ? RawDataBuffMax : 2;  // safety
                RawDataBuffCutTop = Settings.Default.CabSamplingCutTop;
                RawDataBuffCutBottom = Settings.Default.CabSamplingCutBottom;
                // The cut counts widen the buffer: a sampling max of 10 with cuts of 2 and 3 gives
                // 15 slots. The getters below return the cut counts so callers can find them
                // again.
                RawDataBuffMax += RawDataBuffCutTop;
                RawDataBuffMax += RawDataBuffCutBottom;

                RawDataBuff = new CalibrationRawData.tgEETI[RawDataBuffMax];
                for (int i = 0; i < RawDataBuffMax; i++)
                {
                    RawDataBuff[i] = new CalibrationRawData.tgEETI();
                }

                ResetSaveRawDataBuff();
            }
            catch
            {
                Trace.WriteLine("CATCH: CalibrationRawDataBuff::CalibrationRawDataBuff()");
            }
        }

        public int getRawDataBuffMax
		{
            get { return RawDataBuffMax; }
        }
        public int getRawDataBuffCutTop
        {
            get { return RawDataBuffCutTop; }
        }
        public int getRawDataBuffCutBottom
        {
            get { return RawDataBuffCutBottom; }
        }
        public int getRawDataBuffCnt
		{
            get
            {
                // Once the buffer has wrapped at least once, every slot holds a sample, so the
                // readable count is the full capacity rather than the write position.
                if (0 < RawDataBuffLoopCnt)
                {
                    return RawDataBuffMax;
                } 
                return RawDataBuffCnt;
            }
        }

        public void ResetSaveRawDataBuff()
        {
            RawDataBuffLoopCnt = 0;
            RawDataBuffCnt = 0;
            for (int i = 0; i < RawDataBuffMax; i++)
            {
                RawDataBuff[i].id = 0;
                RawDataBuff[i].status = 0;
                RawDataBuff[i].x = 0;
                RawDataBuff[i].y = 0;
            }
        }
        public int SetSaveRawDataBuff(int _id, int _status, int _x, int _y)
        {
            // When the buffer is full and wrapping is off, further samples are dropped and the
            // count stays at capacity.
            if (RawDataBuffMax > RawDataBuffCnt)
            {
                int index = RawDataBuffCnt;
                RawDataBuff[index].id = _id;
                RawDataBuff[index].status = _status;
                RawDataBuff[index].x = _x;
                RawDataBuff[index].y = _y;
                RawDataBuffCnt++;
            }

            // A non-zero CabSamplingMode turns the buffer into a ring. After the last slot is
            // filled, the write position returns to 0 and the loop count marks that old samples
            // will now be overwritten.
            if (0 != Settings.Default.CabSamplingMode)
            {
                if (RawDataBuffMax <= RawDataBuffCnt)
                {
                    RawDataBuffLoopCnt++;
                    RawDataBuffCnt = 0;
                }
            }
            return this.getRawDataBuffCnt;
        }
        public CalibrationRawData.tgEETI GetSaveRawDataBuff(int _no)
        {
            // A position that is out of range returns this sample with all four fields set to -1.
            CalibrationRawData.tgEETI Rawdata = new CalibrationRawData.tgEETI();
            Rawdata.id = -1;
            Rawdata.status = -1;
            Rawdata.x = -1;
            Rawdata.y = -1;
            if ((0 <= _no) && (_no < this.getRawDataBuffCnt))
            {
                int index = _no;
                // After a wrap, the oldest sample sits at the write position, so positions are
                // rotated. With 5 slots and a write position of 2, positions 0 to 2 map to slots 2
                // to 4, and positions 3 and 4 map to slots 0 and 1. A write position of 0 means
                // the slots are already in order.
                if ((0 < RawDataBuffLoopCnt) && (0 != RawDataBuffCnt))
				{ // optimum sampling data view
                    if (_no < (RawDataBuffMax - RawDataBuffCnt))
                    {
                        index = RawDataBuffCnt + _no;
                    }
                    else
                    {
                        index = _no - (RawDataBuffMax - RawDataBuffCnt);
                    }
				}
                Rawdata.id = RawDataBuff[index].id;
                Rawdata.status = RawDataBuff[index].status;
                Rawdata.x = RawDataBuff[index].x;
                Rawdata.y = RawDataBuff[index].y;
            }
            return Rawdata;
        }
    }
}
