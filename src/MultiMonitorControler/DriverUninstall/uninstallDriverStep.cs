/*
 * Tracks how far a driver-uninstall sequence has got, using boolean step flags plus error,
 * status-check timeout, update and reboot markers that callers read through get-only properties.
 * Each step's On method sets its flag and then calls updateOn. updateOn raises the update flag
 * and, if a wait was set, keeps calling a FormSleep sleeper until the wait is used up or updateOff
 * clears the flag. init resets the flags and the native last-error value, and errorOn copies that
 * value before clearing it.
 */
using System;
using MultiMonitorControler.ProcessControler;
using MultiMonitorControler.Unmanaged;

namespace MultiMonitorControler.DriverUninstall
{
	internal class UninstallDriverStep : ICloneable
	{
		private bool bStartStep = false;
		private bool bInitStep = false;
		private bool bBeginStep = false;
		private bool bMainStep = false;
		private bool bRescanStep = false;
		private bool bWaitStep = false;
		private bool bEndStep = false;
		private bool bFinishStep = false;
		private bool bError = false;
		private bool bStatusCheckTimeout = false;
		private bool bUpdate = false;
		private bool bReboot = false;
		private int iUpdateWait = 0;
		private int iWin32Err = 0;

		/// <summary>
		/// A new instance has only the start flag set, and init clears that flag again.
		/// </summary>
		public UninstallDriverStep()
		{
			this.bStartStep = true;
		}
		public object Clone()
		{
			return this.MemberwiseClone();
		}
		/// <summary>
		/// Resets every flag except reboot and stores the wait that updateOn uses. Clearing the
		/// native last-error value here means a later errorOn reports only errors raised after this
		/// call.
		/// </summary>
		public void init(int updateWait)
		{
			this.bStartStep = false;
			this.bInitStep = false;
			this.bBeginStep = false;
			this.bMainStep = false;
			this.bRescanStep = false;
			this.bWaitStep = false;
			this.bEndStep = false;
			this.bFinishStep = false;
			this.bError = false;
			this.bStatusCheckTimeout = false;
			this.bUpdate = false;
			this.iUpdateWait = updateWait;
			this.iWin32Err = 0;
			UnmanagedControler.exDevMgrWin32LastErrClear();
		}

		public bool startStep { get { return this.bStartStep; } }
		public bool initStep { get { return this.bInitStep; } }
		public bool beginStep { get { return this.bBeginStep; } }
		public bool mainStep { get { return this.bMainStep; } }
		public bool rescanStep { get { return this.bRescanStep; } }
		public bool waitStep { get { return this.bWaitStep; } }
		public bool endStep { get { return this.bEndStep; } }
		public bool finishStep { get { return this.bFinishStep; } }
		public bool error { get { return this.bError; } }
		public bool statusCheckTimeout { get { return this.bStatusCheckTimeout; } }
		public bool update { get { return this.bUpdate; } }
		public bool reboot { get { return this.bReboot; } }
		public int win32Err { get { return this.iWin32Err; } }

		public void startStepOn()
		{
			this.bStartStep = true;
			this.updateOn();
		}
		public void initStepOn()
		{
			this.bInitStep = true;
			this.updateOn();
		}
		public void beginStepOn()
		{
			this.bBeginStep = true;
			this.updateOn();
		}
		public void mainStepOn()
		{
			this.bMainStep = true;
			this.updateOn();
		}
		public void rescanStepOn()
		{
			this.bRescanStep = true;
			this.updateOn();
		}
		public void waitStepOn()
		{
			this.bWaitStep = true;
			this.updateOn();
		}
		public void endStepOn()
		{
			this.bEndStep = true;
			this.updateOn();
		}
		public void finishStepOn()
		{
			this.bFinishStep = true;
			this.updateOn();
		}
		public void errorOn()
		{
			// The native error is read before it is cleared, so win32Err keeps the code that was
			// current when errorOn was called.
			this.iWin32Err = UnmanagedControler.exDevMgrWin32LastErrGet();
			UnmanagedControler.exDevMgrWin32LastErrClear();
			this.bError = true;
		}
		public void errorOff()
		{
			this.bError = false;
		}
		public void statusCheckTimeoutOn()
		{
			this.bStatusCheckTimeout = true;
		}
		public void statusCheckTimeoutOff()
		{
			this.bStatusCheckTimeout = false;
		}
		public void updateOn()
		{
			this.bUpdate = true;
			// With a wait of zero or less, the method returns at once and leaves update set.
			if ( 0 < this.iUpdateWait )
			{
				int sleep = this.iUpdateWait;
				int step = 20;
				FormSleep sleeper = new FormSleep(step, 10);
				// Sleeps in slices of 20 until the wait is spent or updateOff clears the flag.
				// With a wait of 50, sleep goes 50, 30, 10 and then -10, which gives three
				// SleepStart calls.
				while ( this.bUpdate && 0 < sleep )
				{
					sleeper.SleepStart();
					sleep = sleep - step;
				}
			}
		}
		public void updateOff()
		{
			this.bUpdate = false;
		}
		public void rebootOn()
		{
			this.bReboot = true;
		}
		public void rebootOff()
		{
			this.bReboot = false;
		}
	}
}
