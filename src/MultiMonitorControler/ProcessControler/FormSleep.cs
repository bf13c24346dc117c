/*
 * Waits a given number of milliseconds on the UI thread while still handling window messages. It
 * alternates Application.DoEvents with short Thread.Sleep calls of at most Span ms. Each pass
 * measures how long DoEvents took and counts that time toward Total, so slow message handling
 * shortens the sleeps instead of lengthening the wait. Timestamps are passed around as formatted
 * strings and turned into milliseconds since midnight; DifferSet and DifferGet use the same
 * measure as a simple stopwatch.
 */
using System;


using System.Threading;
using System.Windows.Forms;

namespace MultiMonitorControler.ProcessControler
{
    public class FormSleep
    {
        /// <summary>
        /// The constructor clamps both Total and Span to at least 1, but the setters do not, so
        /// callers that set them later must keep them above zero.
        /// </summary>
        public int Total { set; get; }  // NOT ZERO(CHECK FIRST)
        public int Span { set; get; }   // NOT ZERO(CHECK FIRST)
        public bool State { set; get; }

        private string differStart;
        private string differEnd;

        public FormSleep(int sleepMs, int spanMs)
        {
            Total = (0 < sleepMs) ? sleepMs : 1;
            Span = (0 < spanMs) ? spanMs : 1;

            State = false;
            differStart = "";
            differEnd = "";
        }

        public bool SleepStart()
        {
            string _start;
            string _end;
            int _diff;

            int _wSleep = Total;
            int _wSpan = Span;

            State = false;

            DateTime dt = DateTime.Now;
            string dtt = dt.ToString("yyyy/MM/dd HH:mm:ss.fff");

            // Example with Total 20, Span 10 and instant DoEvents: pass 1 leaves 10 and sleeps 10;
            // pass 2 takes the last 10 and sleeps 10, so the wait ends after about 20 ms.
            while (0 < _wSleep)
            {
                DateTime dt_start = DateTime.Now;
                _start = dt_start.ToString("yyyy/MM/dd HH:mm:ss.fff");

                // ---------------
                // API AREA IN
                // ---------------
                Application.DoEvents();

                // ---------------
                // API AREA OUT
                // ---------------

                DateTime dt_end = DateTime.Now;
                _end = dt_end.ToString("yyyy/MM/dd HH:mm:ss.fff");

                // time
                _diff = GetDifferMs(_start, _end);

                // sleep
                if (_wSpan < _diff)
                {
                    // DoEvents alone took longer than a span, so that time is counted and no sleep
                    // follows.
                    if (_diff < _wSleep)
                    {
                        _wSleep -= _diff;
                    }
                    else
                    {
                        _wSleep = 0;
                    }
                }
                else
                {
                    // _diff <= _wSpan
                    if (_wSpan < _wSleep)
                    {
                        _wSleep -= _wSpan;
                    }
                    else
                    {
                        // The last step shrinks to what remains, so the total wait is not
                        // overshot.
                        _wSpan = _wSleep;
                        _wSleep = 0;
                    }

                    // set last waitSleep
                    if (0 < (_wSpan - _diff))
                    {
                        // Sleeps only the part of the span that DoEvents did not already use.
                        Thread.Sleep(_wSpan - _diff);
                    }
                }

                // 1SEC OVER
                if (1000 < _diff)
                {
                    _diff = 0;
                }
            }

            State = true;

            DateTime dtend = DateTime.Now;
            string dttend = dtend.ToString("yyyy/MM/dd HH:mm:ss.fff");

            return State;
        }

        public void DifferSet()
        {
            DateTime dt = DateTime.Now;
            differStart = dt.ToString("yyyy/MM/dd HH:mm:ss.fff");
            differEnd = "";
        }

        /// <summary>
        /// Milliseconds since the last DifferSet, or 0 if DifferSet was never called.
        /// </summary>
        public int DifferGet()
        {
            int _diff = 0;

            if (0 < differStart.Length)
            {
                DateTime dt = DateTime.Now;
                differEnd = dt.ToString("yyyy/MM/dd HH:mm:ss.fff");

                _diff = GetDifferMs(differStart, differEnd);
            }

            return _diff;
        }

        // --------------------------
        // private Function
        // --------------------------
        // YYYY/MM/DD HH:MM:SS.FFF
        private int GetDifferMs(string startTime, string endTime)
        {
            // Returns 0 when the two times fall on different dates or the end precedes the start,
            // so a pass that crosses midnight counts as zero.
            DateTime _start = DateTime.Parse(startTime);
            DateTime _end = DateTime.Parse(endTime);

            string _ss = _start.ToString("yyyy/MM/dd");
            string _ee = _end.ToString("yyyy/MM/dd");

            // both YYYY/MM/DD check
            if (Misc.CompareStringToUpper(_ss, _ee) == false)
            {
                return 0;
            }

            // HHMMSSFFF
            int _ss_millsec = GetHHMMSSFFF(startTime);
            int _ee_millsec = GetHHMMSSFFF(endTime);

            if (_ee_millsec < _ss_millsec)
            {
                return 0;
            }

            return _ee_millsec - _ss_millsec;
        }

        private int GetHHMMSSFFF(string time_str)
        {
            int _buf = 0;

            // YYYY/MM/DD HH:MM:SS.FFF
            DateTime _time = DateTime.Parse(time_str);
            int _hh = int.Parse(_time.ToString("HH"));
            int _mm = int.Parse(_time.ToString("mm"));
            int _ss = int.Parse(_time.ToString("ss"));
            int _millsec = int.Parse(_time.ToString("fff"));

            // Milliseconds since midnight, e.g. 01:02:03.004 gives 3600000 + 120000 + 3000 + 4 =
            // 3723004.
            _buf += _hh * 1000 * 60 * 60;
            _buf += _mm * 1000 * 60;
            _buf += _ss * 1000;
            _buf += _millsec;

            return _buf;
        }
    }
}
