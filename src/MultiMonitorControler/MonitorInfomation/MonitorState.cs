/*
 * MonitorState decodes a display state integer into separate flags in its constructor and exposes
 * them read-only. The value -1 marks an unused entry: State keeps -1, Used is false and every flag
 * is false. For example, 0x5 sets Active and Primary and leaves the other flags false.
 */
namespace MultiMonitorControler.MonitorInfomation
{
    public class MonitorState
    {
        private int iState;
        private bool bUsed;
        private bool bActive;
        private bool bAttached;
        private bool bPrimary;
        private bool bMirroring;
        private bool bVGA;
        private bool bRemovable;
        private bool bModeSpruned;
        private bool bRemote;
        private bool bDisconnect;
        private bool bTS;
        private bool bUnsafeModesOn;

        public MonitorState(int param_st)
        {
            iState = param_st;
            // Only -1 counts as unused. A state of 0 is decoded and gives Used true with every
            // other flag false.
            bUsed = (-1 != param_st);
            // Masking 0 in place of -1 stops an unused entry from reading as if every bit were
            // set.
            int iStateBits = bUsed ? param_st : 0;
            bActive = (0 != (0x00000001 & iStateBits));
            bAttached = (0 != (0x00000002 & iStateBits));
            bPrimary = (0 != (0x00000004 & iStateBits));
            bMirroring = (0 != (0x00000008 & iStateBits));
            bVGA = (0 != (0x00000010 & iStateBits));
            bRemovable = (0 != (0x00000020 & iStateBits));
            bModeSpruned = (0 != (0x08000000 & iStateBits));
            bRemote = (0 != (0x04000000 & iStateBits));
            bDisconnect = (0 != (0x02000000 & iStateBits));
            bTS = (0 != (0x00200000 & iStateBits));
            bUnsafeModesOn = (0 != (0x00080000 & iStateBits));
        }

        public int State
        {
            get { return iState; }
        }
        public bool Used
        {
            get { return bUsed; }
        }
        public bool Active
        {
            get { return bActive; }
        }
        public bool Attached
        {
            get { return bAttached; }
        }
        public bool Primary
        {
            get { return bPrimary; }
        }
        public bool Mirroring
        {
            get { return bMirroring; }
        }
        public bool VGA
        {
            get { return bVGA; }
        }
        public bool Removable
        {
            get { return bRemovable; }
        }
        public bool ModeSpruned
        {
            get { return bModeSpruned; }
        }
        public bool Remote
        {
            get { return bRemote; }
        }
        public bool Disconnect
        {
            get { return bDisconnect; }
        }
        public bool TS
        {
            get { return bTS; }
        }
        public bool UnsafeModesOn
        {
            get { return bUnsafeModesOn; }
        }
    }
}
