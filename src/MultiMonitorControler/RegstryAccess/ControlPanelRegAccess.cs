/*
 * Reads and writes the double-click speed, width and height under a "Control Panel" registry
 * subkey through unmanaged helper calls. All three properties share one REG_ACCESS buffer and set
 * its entry name before each call.
 */
using System;
using MultiMonitorControler.Unmanaged;

namespace MultiMonitorControler.RegstryAccess
{
	class ControlPanelRegAccess
	{
		private string path;
		private string key;
		/// <summary>
		/// Reused by every property, so each one rewrites entry, and str when setting, before
		/// calling out.
		/// </summary>
		private UnmanagedControler.REG_ACCESS ra;

		public ControlPanelRegAccess(string _key)
		{
			path = "Control Panel";
			key = _key;
			ra = new UnmanagedControler.REG_ACCESS();
			// E.g. key "Mouse" gives the path "Control Panel\Mouse".
			ra.key = path + @"\" + key;
			ra.result = 0;
			ra.exHKY = 1;
			ra.exByte = 0;
			ra.data = new byte[1024];
		}

		public string Key { get { return key; } }

		public string Path { get { return path; } }

		public int DoubleClickSpeedEntry
		{
			get
			{
				ra.entry = "DoubleClickSpeed";
				ra.exByte = 0;

				UnmanagedControler.exGetRegEntryStr(ref ra);
				// A nonzero result means the read failed, and -1 is returned in place of a value.
				if(ra.result != 0)
				{
					return -1;
				}

				// Throws if the stored text is not a whole number.
				return Int32.Parse(ra.str);
			}
			set
			{
				ra.entry = "DoubleClickSpeed";
				// The number is written back as decimal text.
				ra.str = value.ToString();
				ra.exByte = 0;

				UnmanagedControler.exSetRegEntryStr(ref ra);
			}
		}

		public int DoubleClickWidthEntry
		{
			get
			{
				ra.entry = "DoubleClickWidth";
				ra.exByte = 0;
				
				UnmanagedControler.exGetRegEntryStr(ref ra);
				if(ra.result != 0)
				{
					return -1;
				}

				return Int32.Parse(ra.str);
			}
			set
			{
				ra.entry = "DoubleClickWidth";
				ra.str = value.ToString();
				ra.exByte = 0;

				UnmanagedControler.exSetRegEntryStr(ref ra);
			}
		}

		public int DoubleClickHeightEntry
		{
			get
			{
				ra.entry = "DoubleClickHeight";
				ra.exByte = 0;
				
				UnmanagedControler.exGetRegEntryStr(ref ra);
				if(ra.result != 0)
				{
					return -1;
				}

				return Int32.Parse(ra.str);
			}
			set
			{
				ra.entry = "DoubleClickHeight";
				ra.str = value.ToString();
				ra.exByte = 0;

				UnmanagedControler.exSetRegEntryStr(ref ra);
			}
		}
	}
}
