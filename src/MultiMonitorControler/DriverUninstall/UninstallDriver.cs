using System;

namespace MultiMonitorControler.DriverUninstall
{
    // PLACEHOLDER: to be written.
    class UninstallDriver
    {
        public void UninstallInit(UninstallParam p, int n) { throw new NotImplementedException(); }
        public bool UninstallBegin() { throw new NotImplementedException(); }
        public bool getUninstallStepUpdate() { throw new NotImplementedException(); }
        public object getUninstallStepClone() { throw new NotImplementedException(); }
        public string getUninstallWaitInst() { throw new NotImplementedException(); }
        public int UninstallMain() { throw new NotImplementedException(); }
        public void UninstallEnd() { throw new NotImplementedException(); }
        public bool getUninstallTypeCom() { throw new NotImplementedException(); }
    }
}
