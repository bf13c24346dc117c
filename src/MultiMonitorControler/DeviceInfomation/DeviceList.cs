using System;
using MultiMonitorControler.DevServiceInfomation;

namespace MultiMonitorControler.DeviceInfomation
{
    // PLACEHOLDER: to be written.
    class DeviceList
    {
        public DeviceList(int target, int dsaNum, DevServiceInfo[] dsa) { throw new NotImplementedException(); }
        public int getNumber() { throw new NotImplementedException(); }
        public string getInstId(int i) { throw new NotImplementedException(); }
        public string getInfFile(int i) { throw new NotImplementedException(); }
        public DeviceNodeStatus getNodeStatus(int i) { throw new NotImplementedException(); }
        public int getDevType(int i) { throw new NotImplementedException(); }
        public bool getNotUsed(int i) { throw new NotImplementedException(); }
        public string getListStr1(int i) { throw new NotImplementedException(); }
        public string getListStr2(int i) { throw new NotImplementedException(); }
        public string getListStr(int i) { throw new NotImplementedException(); }
        public void setListStr(int i, string s) { throw new NotImplementedException(); }
        public void SortArrToDevType() { throw new NotImplementedException(); }
        public void SortArr() { throw new NotImplementedException(); }
    }

    class DeviceInfo
    {
        public string SortStr;
    }

    class DeviceStatusCheck
    {
        public DeviceStatusCheck(string inst) { throw new NotImplementedException(); }
        public bool chkDevice() { throw new NotImplementedException(); }
        public int getSaveSt() { throw new NotImplementedException(); }
        public int getSaveProb() { throw new NotImplementedException(); }
        public int getSaveCr() { throw new NotImplementedException(); }
        public bool getSaveChk() { throw new NotImplementedException(); }
        public bool chkChildDevice() { throw new NotImplementedException(); }
        public int getSaveChildNum { get { throw new NotImplementedException(); } }
        public string getSaveChildInst(int i) { throw new NotImplementedException(); }
        public int getSaveChildSt(int i) { throw new NotImplementedException(); }
        public int getSaveChildProb(int i) { throw new NotImplementedException(); }
        public int getSaveChildCr(int i) { throw new NotImplementedException(); }
        public bool getSaveChildChk(int i) { throw new NotImplementedException(); }
    }
}
