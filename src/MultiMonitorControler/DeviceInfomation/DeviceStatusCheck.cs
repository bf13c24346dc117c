using System.Collections.Generic;
using System.Text;
using MultiMonitorControler.Unmanaged;

namespace MultiMonitorControler.DeviceInfomation
{
    /// <summary>
    /// Reads the state of one device node, and of its child nodes, from the device manager: status
    /// word (CM DN_* bits), problem code and CR result (0, or CR_NO_SUCH_DEVNODE for a node that is
    /// not there). A node is "chk" when DeviceStatus.StartCheck counts it as started.
    /// </summary>
    class DeviceStatusCheck
    {
        private const int CR_NO_SUCH_DEVNODE = 0x0D;
        private string inst;
        private int st, prob, cr;
        private bool chk;
        private List<string> childInst = new List<string>();
        /// <summary>st, prob, cr of each child.</summary>
        private List<int[]> childState = new List<int[]>();

        public DeviceStatusCheck(string inst)
        {
            this.inst = inst;
        }

        /// <summary>
        /// Reads the node; true when it is started.
        /// </summary>
        public bool chkDevice()
        {
            return Read(false);
        }

        /// <summary>
        /// Reads the node and its children; true when the node and every child are started.
        /// </summary>
        public bool chkChildDevice()
        {
            bool ret = Read(true);
            for (int i = 0; i < childState.Count; i++)
            {
                ret &= getSaveChildChk(i);
            }
            return ret;
        }

        public int getSaveSt()
        {
            return st;
        }
        public int getSaveProb()
        {
            return prob;
        }
        public int getSaveCr()
        {
            return cr;
        }
        public bool getSaveChk()
        {
            return chk;
        }
        public int getSaveChildNum
        {
            get { return childInst.Count; }
        }
        public string getSaveChildInst(int i)
        {
            return childInst[i];
        }
        public int getSaveChildSt(int i)
        {
            return childState[i][0];
        }
        public int getSaveChildProb(int i)
        {
            return childState[i][1];
        }
        public int getSaveChildCr(int i)
        {
            return childState[i][2];
        }
        public bool getSaveChildChk(int i)
        {
            return new DeviceStatus(childState[i][0], childState[i][1], childState[i][2]).StartCheck();
        }

        private bool Read(bool children)
        {
            int handle = 0;
            st = 0;
            prob = 0;
            cr = CR_NO_SUCH_DEVNODE;
            childInst.Clear();
            childState.Clear();
            if (0 == UnmanagedControler.exDevMgrInstanceInfoBegin(inst, ref handle))
            {
                UnmanagedControler.exDevMgrInstanceInfoGetStatus(handle, ref st, ref prob, ref cr);
                var str = new StringBuilder(1024);
                int child = handle;
                for (int first = 1; children && 0 == UnmanagedControler.exDevMgrInstanceInfoGetChild(first, str, ref child); first = 0)
                {
                    int[] state = new int[3];
                    UnmanagedControler.exDevMgrInstanceInfoGetStatus(child, ref state[0], ref state[1], ref state[2]);
                    childInst.Add(str.ToString());
                    childState.Add(state);
                }
            }
            UnmanagedControler.exDevMgrInstanceInfoEnd();
            chk = new DeviceStatus(st, prob, cr).StartCheck();
            return chk;
        }
    }
}
