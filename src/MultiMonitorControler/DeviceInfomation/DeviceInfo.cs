namespace MultiMonitorControler.DeviceInfomation
{
    /// <summary>
    /// One entry of a DeviceList: a device node as the device manager reports it, and the texts
    /// and key the list shows and sorts it by.
    /// </summary>
    class DeviceInfo
    {
        public string InstId = "";
        public string InfFile = "";
        public DeviceNodeStatus NodeStatus;
        public int PortNo;
        public int DevType;
        public bool NotUsed;
        public string ListStr1 = "";
        public string ListStr2 = "";
        public string ListStr = "";
        public string SortStr = "";
    }
}
