using System;
using System.Collections;
using System.Text;
using MultiMonitorControler.DevServiceInfomation;
using MultiMonitorControler.Unmanaged;

namespace MultiMonitorControler.DeviceInfomation
{
    /// <summary>
    /// The devices of one list, read from the device manager's present nodes. target is a mask of
    /// DeviceInfoTypes: with DRIVERS_TO_DEVICE_LIST, CONNECT_USB adds the USB controllers with a
    /// touch collection and CONNECT_COM the serial ports, as candidates for the driver (device type
    /// = that connect bit); DRIVERS_TO_DEVICE_LIST or DRIVERS_TO_STATUS_LIST adds the nodes that
    /// have a driver service entry in dsa (device type = those bits of target);
    /// DRIVERS_TO_DEVICE_LIST or DRIVERS_TO_UNKNOWN_LIST adds the nodes that carry the driver's INF
    /// without a service entry (device type DRIVERS_TO_UNKNOWN_LIST). With dsa null the service
    /// entries are read here.
    /// </summary>
    class DeviceList
    {
        private ArrayList devArr = new ArrayList();

        public DeviceList(int target, int dsaNum, DevServiceInfo[] dsa)
        {
            if (null == dsa)
            {
                DevServiceList dsl = new DevServiceList();
                dsaNum = dsl.getNumber();
                dsa = new DevServiceInfo[dsaNum];
                for (int i = 0; i < dsaNum; i++)
                {
                    dsa[i] = dsl.getArrCopy(i);
                }
            }

            // The parents of the touch collections are the controllers that can take the driver.
            var str = new StringBuilder(1024);
            var touchPar = new ArrayList();
            var hwId = new StringBuilder(Properties.Settings.Default.TouchDeviceHwIdUsageRawInput, 1024);
            for (int next = 0; 0 == UnmanagedControler.exDevMgrFindHwId(hwId, next); next = 1)
            {
                UnmanagedControler.exDevMgrFindInfoParInstId(str);
                touchPar.Add(str.ToString().ToUpper());
            }

            var nodes = new ArrayList();
            for (int next = 0; 0 == UnmanagedControler.exDevMgrFind(new StringBuilder(1024), next); next = 1)
            {
                var dev = new DeviceInfo();
                UnmanagedControler.exDevMgrFindInfoInstId(str);
                dev.InstId = str.ToString();
                UnmanagedControler.exDevMgrFindInfoOemInf(str);
                dev.InfFile = str.ToString();
                UnmanagedControler.exDevMgrFindInfoFriendly(str);
                dev.ListStr1 = str.ToString();
                dev.ListStr2 = dev.ListStr1 + "  [" + dev.InstId + "]";
                dev.NodeStatus = new DeviceNodeStatus(UnmanagedControler.exDevMgrFindInfoNodeSt());
                dev.PortNo = UnmanagedControler.exDevMgrFindInfoPortNo();
                nodes.Add(dev);
            }

            foreach (DeviceInfo dev in nodes)
            {
                if (0 <= ServiceIndex(dsaNum, dsa, dev.InstId))
                {
                    dev.DevType = target & (DeviceInfoTypes.DRIVERS_TO_DEVICE_LIST | DeviceInfoTypes.DRIVERS_TO_STATUS_LIST);
                    dev.NotUsed = !(dev.NodeStatus.Started && DriverInf(dev.InfFile));
                }
                else if (DriverInf(dev.InfFile))
                {
                    dev.DevType = (0 != (target & (DeviceInfoTypes.DRIVERS_TO_DEVICE_LIST | DeviceInfoTypes.DRIVERS_TO_UNKNOWN_LIST))) ?
                        DeviceInfoTypes.DRIVERS_TO_UNKNOWN_LIST : 0;
                }
                else if (0 != (target & DeviceInfoTypes.DRIVERS_TO_DEVICE_LIST))
                {
                    if (dev.InstId.ToUpper().StartsWith("USB\\") && touchPar.Contains(dev.InstId.ToUpper()))
                    {
                        dev.DevType = target & DeviceInfoTypes.CONNECT_USB;
                    }
                    else if (0 < dev.PortNo)
                    {
                        dev.DevType = target & DeviceInfoTypes.CONNECT_COM;
                        dev.NotUsed = PortDriverFailing(nodes, dsaNum, dsa, dev.InstId);
                    }
                }
                if (0 != dev.DevType)
                {
                    devArr.Add(dev);
                }
            }
        }

        public int getNumber()
        {
            return devArr.Count;
        }
        public string getInstId(int i)
        {
            return Dev(i).InstId;
        }
        /// <summary>
        /// The INF installed on the node, as it was given to the install ("" when none).
        /// </summary>
        public string getInfFile(int i)
        {
            return Dev(i).InfFile;
        }
        public DeviceNodeStatus getNodeStatus(int i)
        {
            return Dev(i).NodeStatus;
        }
        public int getDevType(int i)
        {
            return Dev(i).DevType;
        }
        /// <summary>
        /// True for a node with a service entry that is not started or lacks the driver, and for
        /// a serial port named by a service entry whose node is missing or not working.
        /// </summary>
        public bool getNotUsed(int i)
        {
            return Dev(i).NotUsed;
        }
        public string getListStr1(int i)
        {
            return Dev(i).ListStr1;
        }
        public string getListStr2(int i)
        {
            return Dev(i).ListStr2;
        }
        public string getListStr(int i)
        {
            return Dev(i).ListStr;
        }
        public void setListStr(int i, string s)
        {
            Dev(i).ListStr = s;
        }

        /// <summary>
        /// Candidates (USB, then COM) before the nodes with the driver, each group by list text.
        /// </summary>
        public void SortArrToDevType()
        {
            foreach (DeviceInfo dev in devArr)
            {
                dev.SortStr = dev.DevType.ToString("X4") + dev.ListStr;
            }
            devArr.Sort(new SortArrClass());
        }
        public void SortArr()
        {
            foreach (DeviceInfo dev in devArr)
            {
                dev.SortStr = dev.ListStr;
            }
            devArr.Sort(new SortArrClass());
        }

        private DeviceInfo Dev(int i)
        {
            return (DeviceInfo)devArr[i];
        }

        private static int ServiceIndex(int dsaNum, DevServiceInfo[] dsa, string inst)
        {
            for (int i = 0; i < dsaNum; i++)
            {
                if (Misc.CompareStringToUpper(dsa[i].getKey.Replace('#', '\\'), inst))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// True when the file name of inf is the USB or the serial driver's INF.
        /// </summary>
        private static bool DriverInf(string inf)
        {
            string name = inf.Substring(inf.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            return Misc.CompareStringToUpper(name, Properties.Settings.Default.InstallInfName) ||
                   Misc.CompareStringToUpper(name, Properties.Settings.Default.InstallSerialInfName);
        }

        /// <summary>
        /// True when a service entry has the port as Port but its node is missing or not working.
        /// </summary>
        private static bool PortDriverFailing(ArrayList nodes, int dsaNum, DevServiceInfo[] dsa, string port)
        {
            for (int i = 0; i < dsaNum; i++)
            {
                if (!Misc.CompareStringToUpper(dsa[i].getPort, port))
                {
                    continue;
                }
                bool working = false;
                foreach (DeviceInfo node in nodes)
                {
                    working |= Misc.CompareStringToUpper(node.InstId, dsa[i].getKey.Replace('#', '\\')) &&
                               node.NodeStatus.Started && DriverInf(node.InfFile);
                }
                if (!working)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
