/*
 * Decodes a device node status word into separate flags once, in the constructor, and the getters
 * only return the stored results. UInt64.MaxValue marks an unused status: it is still kept as
 * Status, but every flag reads false. For example, 0x120 gives Disabled and Started true and the
 * other flags false.
 */
using System;

namespace MultiMonitorControler.DeviceInfomation
{
    class DeviceNodeStatus
    {
        /// <summary>
        /// The status-word bit of a node that is present but has a problem, e.g. is disabled.
        /// </summary>
        public const int DN_HAS_PROBLEM = 0x00000400;
        private UInt64 ulStatus;
        private bool bUsed;
        private bool bError;
        private bool bPhantom;
        private bool bDisabled;
        private bool bProblem;
        private bool bPrivateProblem;
        private bool bStarted;
        private bool bOther;

        public DeviceNodeStatus(UInt64 param_st)
        {
            ulStatus = param_st;
            // Only the exact value UInt64.MaxValue counts as unused. Any other value, including 0,
            // is decoded.
            bUsed = (UInt64.MaxValue != param_st);
            // Decoding 0 in place of the raw value stops an all-ones word from setting every flag.
            UInt64 ulStatus_LocalCopy = bUsed ? param_st : 0;
            bError = (0 != (0x00000001 & ulStatus_LocalCopy));
            bPhantom = (0 != (0x00000010 & ulStatus_LocalCopy));
            bDisabled = (0 != (0x00000020 & ulStatus_LocalCopy));
            bProblem = (0 != (0x00000040 & ulStatus_LocalCopy));
            bPrivateProblem = (0 != (0x00000080 & ulStatus_LocalCopy));
            bStarted = (0 != (0x00000100 & ulStatus_LocalCopy));
            bOther = false;
        }

        public bool Error
        {
            get { return bError; }
        }
        public bool Phantom
        {
            get { return bPhantom; }
        }
        public bool Disabled
        {
            get { return bDisabled; }
        }
        public bool Problem
        {
            get { return bProblem; }
        }
        public bool PrivateProblem
        {
            get { return bPrivateProblem; }
        }
        public bool Started
        {
            get { return bStarted; }
        }
        public bool Other
        {
            get { return bOther; }
        }
        public UInt64 Status
        {
            get { return ulStatus; }
        }
    }
}
