/*
 * Orders screens by the center of their bounds, left to right and then top to bottom, so panel
 * numbers follow the physical layout. Each screen is wrapped in a SortScreenInfo that builds a
 * fixed-width string key, and an ArrayList sorts the wrappers by that key through
 * SortScreenCompare. On any exception the input order is kept, and both orders are traced.
 */
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;

namespace Calibration.Control
{
	class SortScreen
	{
		public SortScreen()
		{
		}

		public Screen[] Sort(Screen[] _scs)
		{
			// An empty or single-screen array is returned as the same array object that was passed
			// in.
			if (_scs.Length <= 1) // => screen single use
			{
				return _scs;
			}
			Screen[] scs = new Screen[_scs.Length];
			try
			{
				for (int i = 0; i < _scs.Length; i++)
				{
					Trace.WriteLine(
						"TRACE: SortScreen::Sort() normal Panel No." +
						(i + 1).ToString() +
						" " +
						MultiMonitorControler.Misc.ScreenClassCutDeviceName(
						_scs[i].DeviceName) +
						" x(screen),y(screen),w,h = " +
						_scs[i].Bounds.Left.ToString().PadLeft(5, ' ') + "," +
						_scs[i].Bounds.Top.ToString().PadLeft(5, ' ') + "," +
						_scs[i].Bounds.Width.ToString().PadLeft(5, ' ') + "," +
						_scs[i].Bounds.Height.ToString().PadLeft(5, ' ')
						);
				}


				ArrayList SSAL = new ArrayList();

				// Starting at 0 keeps both offsets at or below 0, so shifted centers stay
				// non-negative and their zero-padded digits compare in numeric order. For example,
				// screens at x=-1920 and x=0, each 1920 wide, get X0000000960 and X0000002880.
				int minX = 0;
				int minY = 0;
				// minX && minY calculation
				foreach (Screen sc in _scs)
				{
					minX = (minX > sc.Bounds.X) ? sc.Bounds.X : minX;
					minY = (minY > sc.Bounds.Y) ? sc.Bounds.Y : minY;
				}

				// all x && y plus
				foreach (Screen sc in _scs)
				{
					SSAL.Add(new SortScreenInfo(sc, minX, minY));
				}

				SSAL.Sort(new SortScreenCompare());

				for (int i = 0; i < _scs.Length; i++)
				{
					scs[i] = ((SortScreenInfo)SSAL[i]).sc;
				}
			}
			catch
			{
				// On failure the input order is used, so the caller still gets every screen back.
				for (int i = 0; i < _scs.Length; i++)
				{
					scs[i] = _scs[i];
				}
			}
			finally
			{
				for (int i = 0; i < scs.Length; i++)
				{
					Trace.WriteLine(
						"TRACE: SortScreen::Sort() after  Panel No." +
						(i + 1).ToString() +
						" " +
						MultiMonitorControler.Misc.ScreenClassCutDeviceName(
						scs[i].DeviceName) +
						" x(screen),y(screen),w,h = " +
						scs[i].Bounds.Left.ToString().PadLeft(5, ' ') + "," +
						scs[i].Bounds.Top.ToString().PadLeft(5, ' ') + "," +
						scs[i].Bounds.Width.ToString().PadLeft(5, ' ') + "," +
						scs[i].Bounds.Height.ToString().PadLeft(5, ' ')
						);
				}
			}
			return scs;
		}

	}
}
