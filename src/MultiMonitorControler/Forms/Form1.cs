/*
 * Window placed over a given rectangle: the constructor stores the first corner as location and
 * the difference to the second corner as size, and Form1_Load applies both.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MultiMonitorControler.Forms
{
    public partial class Form1 : Form
    {
        public Point xy { get; set; }
        public Size wh { get; set; }

        public Form1(int _x, int _y, int _x2, int _y2)
        {
            InitializeComponent();
            xy = new Point(_x, _y);
            wh = new Size(_x2-_x, _y2 - _y);
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            DesktopLocation = new Point(xy.X, xy.Y);
            Size = new Size(wh.Width, wh.Height);
        }
    }
}
