/*
 * Pairs a screen with the offsets to subtract and builds its sort key from the shifted center;
 * SortScreenCompare orders two wrappers by that key.
 */
using System.Windows.Forms;
using System.Collections;

using System;
using System.Collections.Generic;

namespace Calibration.Control
{
	class SortScreenInfo
	{
		public SortScreenInfo(Screen _sc, int _minX, int _minY)
		{
			this.sc = _sc;
			this.minX = _minX;
			this.minY = _minY;
		}

		public Screen sc { get; set; }
		public int minX { set; get; }
		public int minY { set; get; }

		public string SortStr
		{
			get
			{
				string sortKey = "";
				int x = 0;
				int y = 0;
				x = sc.Bounds.X + (sc.Bounds.Width / 2) - minX;
				y = sc.Bounds.Y + (sc.Bounds.Height / 2) - minY;

				// X comes first, so the order is by center x, with center y only breaking ties;
				// ten digits keep every key the same length.
				sortKey += "X" + x.ToString().PadLeft(10, '0');
				sortKey += "Y" + y.ToString().PadLeft(10, '0');

				return sortKey;
			}
		}

	}


	class SortScreenCompare : IComparer
	{
		int IComparer.Compare(object x, object y)
		{
			SortScreenInfo abX = (SortScreenInfo)x;
			SortScreenInfo abY = (SortScreenInfo)y;
			return abX.SortStr.CompareTo(abY.SortStr);
		}
	}

}
