using System;
using System.Windows.Forms;

namespace MultiMonitorControler.Control
{
    /// <summary>
    /// The panel on which the Monitor setting page draws the desktop: MinX..MaxX and MinY..MaxY
    /// are the desktop bounds, and Rate is the number of desktop pixels per panel pixel that fits
    /// them into the panel.
    /// </summary>
    public class PanelDisplay : Panel
    {
        public int MaxX { get; set; }
        public int MinX { get; set; }
        public int MaxY { get; set; }
        public int MinY { get; set; }

        public double Rate
        {
            get
            {
                double rate = Math.Max((double)(MaxX - MinX) / Math.Max(Width, 1), (double)(MaxY - MinY) / Math.Max(Height, 1));
                return ((0 < rate) ? rate : 1);
            }
        }
    }
}
