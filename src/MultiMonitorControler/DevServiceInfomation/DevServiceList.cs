/*
 * Lists the subkeys read under the registry path given by DriverRegAccess, wrapping each one in a
 * DevServiceInfo, and lets callers read an entry's fields by index or look up an index by key or
 * port. The constructor does all the reading through UnmanagedControler. One call returns a count
 * in ra.value; then each index is written to ra.value and enumerated, and ra.str is wrapped
 * whenever ra.result is 0. Failures are logged and skipped, so the list can hold fewer entries
 * than the count reported.
 */
using System;
using System.Collections;
using System.Diagnostics;

using MultiMonitorControler.RegstryAccess;					// [DevServiceList]
using MultiMonitorControler.Unmanaged;						// [DevServiceList]

namespace MultiMonitorControler.DevServiceInfomation
{
	class DevServiceList
	{
		private ArrayList dsArr;								// Dev service info array
		/// <summary>
		/// Reused for every unmanaged call, so key, value, result and str carry state from one call
		/// to the next.
		/// </summary>
		private UnmanagedControler.REG_ACCESS ra;				// RegAccess

		// constructor
		public DevServiceList()
		{
			try
			{
				// create device service info array
				DriverRegAccess dra = new DriverRegAccess("");

				ra = new UnmanagedControler.REG_ACCESS();
				ra.key = dra.Path;

				// -1 stands for an unknown count; with a count of 0 or less, no entries are read.
				int subKeyNum = -1;
				try
				{
					UnmanagedControler.exGetRegSubKeyNum(ref ra);
					subKeyNum = ra.value;
				}
				catch
				{
					Trace.WriteLine(
						"CATCH: DevServiceList::exGetRegSubKeyNum() call");
					subKeyNum = -1;
				}

				dsArr = new ArrayList();
				if (0 < subKeyNum)
				{
					for (int i = 0; i < subKeyNum; i++)
					{
						ra.value = i;
						try
						{
							UnmanagedControler.exGetRegSubKeyEnum(ref ra);
						}
						catch
						{
							Trace.WriteLine(
								"CATCH: DevServiceList::exGetRegSubKeyEnum() call");
							// A throwing call is handled like a failed one, and that index is
							// skipped.
							ra.result = -1;
						}
						if (ra.result == 0)
						{
							dsArr.Add(new DevServiceInfo(ra.str));		// choice digital device name
						}
					}
				}
			}
			catch
			{
				Trace.WriteLine("CATCH: DevServiceList::DevServiceList()");
			}
		}

		// get number
		public int getNumber()
		{
			return dsArr.Count;
		}

		// get key
		public string getKey(int index)
		{
			// index must be in 0..getNumber()-1, or the ArrayList throws; every get accessor below
			// follows the same rule.
			return ((DevServiceInfo)(dsArr[index])).getKey;
		}

		// get port
		public string getPort(int index)
		{
			return ((DevServiceInfo)(dsArr[index])).getPort;
		}

		// get regFile
		public string getRegFile(int index)
		{
			return ((DevServiceInfo)(dsArr[index])).getRegFile;
		}

		// get moniID
		public int getMoniID(int index)
		{
			return ((DevServiceInfo)(dsArr[index])).getMoniID;
		}

		// get status
		public int getStatus(int index)
		{
			return ((DevServiceInfo)(dsArr[index])).getStatus;
		}
 
		// get entryChk
		public bool getEntryChk(int index)
		{
			return ((DevServiceInfo)(dsArr[index])).getEntryChk;
		}

		// get moniSymbol
		public string getMoniSymbol(int index)
		{
			return ((DevServiceInfo)(dsArr[index])).getMoniSymbol;
		}

		// get partsType
		public int getPartsType(int index)
		{
			return ((DevServiceInfo)(dsArr[index])).getPartsType;
		}

		// get controllerType
		public int getControllerType(int index)
		{
			return ((DevServiceInfo)(dsArr[index])).getControllerType;
		}

		// get deviceType
		public int getDeviceType(int index)
		{
			return ((DevServiceInfo)(dsArr[index])).getDeviceType;
		}

		// get instToIndex
		public int getInstToIndex(string inst)
		{
			// Backslashes become '#', so an instance path written A\B\C matches a key stored as
			// A#B#C; the first match wins and -1 means no match.
			string key = inst.Replace('\\', '#');
			int no = -1;
			for (int i = 0; i < getNumber(); i++)
			{
				if (Misc.CompareStringToUpper(key, getKey(i)) == true)
				{
					no = i;
					break;
				}
			}
			return no;
		}

		public int getPortToIndex(string target)
		{
			// Same lookup by port: the first matching index, or -1.
			int no = -1;
			for (int i = 0; i < getNumber(); i++)
			{
				if (Misc.CompareStringToUpper(target, getPort(i)) == true)
				{
					no = i;
					break;
				}
			}
			return no;
		}

		// get DevServiceArr copy
		public DevServiceInfo getArrCopy(int index)
		{
			return (DevServiceInfo)(dsArr[index]);
		}
	}
}
