/*
 * Builds and shows a ListBox of device entries from three collections: service entries
 * (DevServiceList), monitors with touch panels (MonitorOfTouchList) and the device list
 * (DeviceList). The monitor and device lists both receive copies of the service entries. Entry
 * rebuilds all three collections, formats each device's text with the formatter chosen by
 * listType, stores the text on the entry and then sorts according to sortType. Display adds the
 * stored texts to the ListBox in list order, so every selection query uses a ListBox position
 * directly as a DeviceList index. The box therefore has to be refilled after each Entry, as Update
 * and UpdateReselect do. Other queries reach a device's monitor or service entry through its
 * instance ID.
 */
using System;
using System.Text;
using System.Windows.Forms;
using MultiMonitorControler.DevServiceInfomation;
using MultiMonitorControler.MonitorInfomation;

namespace MultiMonitorControler.DeviceInfomation
{
    class DeviceListCtl
    {
        #region control variables

        /// <summary>
        /// Device entries. Their index order after sorting is the ListBox order.
        /// </summary>
        private DeviceList dlaMain;
        /// <summary>
        /// Monitor entries, found from a device instance ID through getTpInstToIndex. A negative
        /// index means no monitor is linked.
        /// </summary>
        private MonitorOfTouchList miaMain;
        /// <summary>
        /// Service entries, found from an instance ID through getInstToIndex or getPortToIndex.
        /// </summary>
        private DevServiceList dsaMain;

        private ListBox lbox;
        /// <summary>
        /// Only passed on to the DeviceList constructor.
        /// </summary>
        private int target;
        private int listType;
        /// <summary>
        /// 0 sorts with SortArrToDevType and 1 with SortArr. Any other value keeps the order
        /// DeviceList produced.
        /// </summary>
        private int sortType;

        /// <summary>
        /// Builds the lists right away through Entry but does not fill the ListBox; call Display or
        /// Update for that.
        /// </summary>
        public DeviceListCtl(ListBox lbox, int target, int listType, int sortType)
        {
            this.lbox = lbox;
            this.target = target;
            this.listType = listType;
            this.sortType = sortType;
            this.Entry();
        }

        #endregion control variables

        #region public

        // public

        #region attributes

        public int getSelected
        {
            get { return this.lbox.SelectedIndex; }
        }
        public string getSelectInstId
        {
            get { return this.dlaMain.getInstId(this.lbox.SelectedIndex); }
        }
        public string getSelectInfFile
        {
            get { return this.dlaMain.getInfFile(this.lbox.SelectedIndex); }
        }
        public DeviceNodeStatus getSelectNodeStatus
        {
            get { return this.dlaMain.getNodeStatus(this.lbox.SelectedIndex); }
        }
        public MonitorInfomation.MonitorState getSelectMonitorStatus
        {
            get { return this.getIndexToMonitorState(this.lbox.SelectedIndex); }
        }

        /// <summary>
        /// False for a COM device whose instance already has a port entry; otherwise true only when
        /// a CONNECT_TYPE_MASK bit of the device type is set.
        /// </summary>
        public bool getSelectTypeInstall
        {
            get
            {
                if (false != checkComInstall(this.lbox.SelectedIndex))
                {
                    return false;
                }
                if (0 == (DeviceInfoTypes.CONNECT_TYPE_MASK & this.dlaMain.getDevType(this.lbox.SelectedIndex)))
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Same COM exclusion as the install check, but tests the DRIVERS_TYPE_MASK bits of the
        /// device type.
        /// </summary>
        public bool getSelectTypeUninstall
        {
            get
            {
                if (false != checkComInstall(this.lbox.SelectedIndex))
                {
                    return false;
                }
                if (0 == (DeviceInfoTypes.DRIVERS_TYPE_MASK & this.dlaMain.getDevType(this.lbox.SelectedIndex)))
                {
                    return false;
                }
                return true;
            }
        }

        public bool getSelectTypeUsb
        {
            get
            {
                if (0 == (this.dlaMain.getDevType(this.lbox.SelectedIndex) &
                           DeviceInfoTypes.CONNECT_USB))
                {
                    return false;
                }
                return true;
            }
        }
        public bool getSelectTypeCom
        {
            get
            {
                if (0 == (this.dlaMain.getDevType(this.lbox.SelectedIndex) &
                           DeviceInfoTypes.CONNECT_COM))
                {
                    return false;
                }
                return true;
            }
        }
        public bool getSelectTypeComDriver
        {
            get { return this.checkComDriver(this.lbox.SelectedIndex); }
        }
        // 以下パブリック関数
        public MonitorInfomation.MonitorState getIndexToMonitorState(int index)
        {
            // Maps device index to instance ID, then to a monitor index. With no linked monitor
            // the result is a MonitorState built from -1 rather than an exception. The next two
            // methods use the same lookup and fall back to an empty name and to orientation 0.
            string tgtInst = this.dlaMain.getInstId(index);
            int tmiaIndex = this.miaMain.getTpInstToIndex(tgtInst);
            if (0 > tmiaIndex)
            {
                return new MonitorInfomation.MonitorState(-1);
            }
            return this.miaMain.getMonitorState(tmiaIndex);
        }

        public string getIndexToMonitorDeviceName(int index)
        {
            string tgtInst = this.dlaMain.getInstId(index);
            int tmiaIndex = this.miaMain.getTpInstToIndex(tgtInst);
            if (0 > tmiaIndex)
            {
                return "";
            }
            return this.miaMain.getDeviceName(tmiaIndex);
        }

        public int getIndexToMonitorOrientation(int index)
        {
            string tgtInst = this.dlaMain.getInstId(index);
            int tmiaIndex = this.miaMain.getTpInstToIndex(tgtInst);
            if(0 > tmiaIndex)
            {
                return 0;
            }
            return this.miaMain.getDisplayOrientation(tmiaIndex);
        }

        public string getIndexToInstId(int index)
        {
            return this.dlaMain.getInstId(index);
        }

        public bool chkIndexToComConnect(int index)
        {
            // port stays empty when no service entry matches, so a missing entry and an entry with
            // an empty port both return false.
            string port = "";
            string inst = this.dlaMain.getInstId(index);
            int tdsaIndex = this.dsaMain.getInstToIndex(inst);
            if (0 <= tdsaIndex)
            {
                port = this.dsaMain.getPort(tdsaIndex);
            }
            if (0 >= port.Length)
            {
                return false;
            }
            return true;
        }

        public int getCountInfFile(string inf)
        {
            // Counts the device entries whose INF file matches inf under
            // Misc.CompareStringToUpper. An empty device list gives 0.
            int cnt = 0;
            for (int index = 0; index < this.dlaMain.getNumber(); index++)
            {
                if (true == Misc.CompareStringToUpper(inf,
                                                 this.dlaMain.getInfFile(index)))
                {
                    cnt++;
                }
            }
            return cnt;
        }

        #endregion attributes

        #region methods

        public void Entry() // entryTargetList
        {
            // create DevServiceInfomation.DevServiceList class.
            this.dsaMain = new DevServiceList();
            // create DevServiceInfomation.DevServiceInfo class replica without class self.
            DevServiceInfo[] dsia;
            int i;
            // With no service entries, a one-element placeholder array is passed on instead, while
            // the count passed alongside it stays 0.
            if (0 < this.dsaMain.getNumber())
            {
                dsia = new DevServiceInfo[this.dsaMain.getNumber()];
                for (i = 0; i < this.dsaMain.getNumber(); i++)
                {
                    dsia[i] = this.dsaMain.getArrCopy(i);
                }
            }
            else
            {
                dsia = new DevServiceInfo[1];
                dsia[0] = new DevServiceInfo("");
            }
            // create MonitorInfomation.MonitorOfTouchList class.
            System.Diagnostics.Trace.WriteLine("TRACE: DeviceListCtl MonitorOfTouchList() call");
            // Both lists are recreated on every Entry call, replacing the previous instances, and
            // both receive the same copied array.
            this.miaMain = new MonitorOfTouchList(this.dsaMain.getNumber(), dsia);
            // create DeviceInfomation.DeviceList class.
            System.Diagnostics.Trace.WriteLine("TRACE: DeviceListCtl DeviceList() call");
            this.dlaMain = new DeviceList(this.target, this.dsaMain.getNumber(), dsia);

            // One builder is reused for every entry, and each formatter resets its Length to 0
            // before writing.
            var str = new StringBuilder(1024);
            for (i = 0; i < this.dlaMain.getNumber(); i++)
            {
                if (DeviceListTypes.DEVICE_LIST == this.listType)
                {
                    makeDeviceListStr(str, i);
                }
                else if (DeviceListTypes.STATUS_LIST == this.listType)
                {
                    makeStatusListStr(str, i);
                }
                else
                {
                    // A listType other than DEVICE_LIST or STATUS_LIST labels every entry
                    // "UNKOWN DEVICE".
                    str.Length = 0;
                    str.Append("UNKOWN DEVICE");
                }

                // Texts are stored before sorting, and Display later reads them back by the sorted
                // index.
                this.dlaMain.setListStr(i, str.ToString());
            }
            System.Diagnostics.Trace.WriteLine("TRACE: DeviceListCtl makeStatusListStr() ");
            // Sorting is skipped when there are zero or one entries.
            if (1 < this.dlaMain.getNumber())
            {
                if (0 == this.sortType)
                {
                    System.Diagnostics.Trace.WriteLine("TRACE: DeviceListCtl SortArrToDevType() call");
                    this.dlaMain.SortArrToDevType();
                }
                else if (1 == this.sortType)
                {
                    System.Diagnostics.Trace.WriteLine("TRACE: DeviceListCtl SortArr() call");
                    this.dlaMain.SortArr();
                }
            }
        }

        public void Clear()
        {
            // ListBox の表示を全消去
            while (0 < this.lbox.Items.Count)
            {
                this.lbox.Items.RemoveAt(0);
            }
        }

        /// <summary>
        /// Appends without clearing first, so calling it twice lists every entry twice. Update runs
        /// Clear before it.
        /// </summary>
        public void Display()
        {
            // ListBox に表示
            for (int i = 0; i < this.dlaMain.getNumber(); i++)
            {
                this.lbox.Items.Add(this.dlaMain.getListStr(i));
            }
        }

        public void Update()
        {
            // Order matters. Entry rebuilds the texts, Clear empties the box and Display refills
            // it, which keeps box positions aligned with DeviceList indexes.
            this.Entry();
            this.Clear();
            this.Display();
        }

        /// <summary>
        /// The selection is restored by position, not by instance ID, so after a rebuild or re-sort
        /// it can land on a different device; a position past the shorter list leaves none selected.
        /// </summary>
        public void UpdateReselect()
        {
            int resel = this.lbox.SelectedIndex;
            this.Update();
            this.lbox.SelectedIndex = (resel < this.lbox.Items.Count) ? resel : -1;
        }

        public bool CheckNotUsed(bool cleanMode)
        {
            // The non-short-circuit | makes CheckNotUsedReg run even when the device check already
            // returned true, so cleanMode deletions still happen.
            return (this.CheckNotUsedDevice() | this.CheckNotUsedReg(cleanMode));
        }

        /// <summary>
        /// Only an exact device type of DRIVERS_TO_UNKNOWN_LIST counts, not a bit test.
        /// </summary>
        public bool CheckNotUsedDevice()
        {
            bool ret = false;
            for (int i = 0; i < this.dlaMain.getNumber(); i++)
            {
                if (DeviceInfoTypes.DRIVERS_TO_UNKNOWN_LIST ==
                    this.dlaMain.getDevType(i))
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns true when some service entry with a port has no device whose instance ID matches
        /// its key, after each '#' in the key is turned into '\'. In cleanMode, each such unmatched
        /// key is deleted through DriverRegAccess. Example: with three entries (one with an empty
        /// port, one whose key matches a device, one unmatched), NotUsedCnt ends at 2. That differs
        /// from 3, so the result is true.
        /// </summary>
        public bool CheckNotUsedReg(bool cleanMode)
        {
            bool ret = false;
            if (!ret || cleanMode)
            {
                string instchk;
                int NotUsedCnt = 0;
                for (int i = 0; i < this.dsaMain.getNumber(); i++)
                {
                    // With the UninstallRegDelete setting off, entries whose controller or device
                    // type is 0xff are counted as accounted for and are never deleted.
                    if(false == Properties.Settings.Default.UninstallRegDelete)
                    {
                        if((0xff == this.dsaMain.getControllerType(i)) ||
                            (0xff == this.dsaMain.getDeviceType(i)))
                        {
                            NotUsedCnt++;
                            continue;
                        }
                    }
                    if (0 < this.dsaMain.getPort(i).Length)
                    {
                        instchk = this.dsaMain.getKey(i).Replace('#', '\\');
                        for (int j = 0; j < this.dlaMain.getNumber(); j++)
                        {
                            if (true == Misc.CompareStringToUpper(
                                instchk, this.dlaMain.getInstId(j)))
                            {
                                // Emptying instchk records the match, and that keeps the entry
                                // from being deleted below.
                                instchk = "";
                                NotUsedCnt++;
                                break;
                            }
                        }
                        if (cleanMode && 0 < instchk.Length)
                        {
                            var reg = new RegstryAccess.DriverRegAccess(instchk);
                            reg.DeleteKey();
                        }
                    }
                    else
                    {
                        NotUsedCnt++;
                    }
                }
                // An empty service list gives 0 == 0 and therefore false.
                if (this.dsaMain.getNumber() != NotUsedCnt)
                {
                    ret = true;
                }
            }
            return ret;
        }

        public bool CheckDuplicationTouchPanel()
        {
            bool ret = false;
            int cnt = 0;
            try
            {
                System.Diagnostics.Trace.WriteLine("TRACE: exCheckDigimon() call");
                // Any exception from the unmanaged check is treated as a count of 0, so the method
                // returns false instead of throwing.
                cnt = Unmanaged.UnmanagedControler.exCheckDigimon();
                System.Diagnostics.Trace.WriteLine("TRACE: exCheckDigimon() = " + cnt.ToString());
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("CATCH: exCheckDigimon() call");
                cnt = 0;
            }
            if (0 < cnt)
            {
                ret = true;
            }
            return ret;
        }

        public bool CheckDuplicationMonitor()
        {
            bool ret = false;
            int count = this.miaMain.getNumber();
            // The loop does not stop at the first hit, so the touch panel count of every monitor
            // gets traced.
            for (int i = 0; i < count; i++)
            {
                System.Diagnostics.Trace.WriteLine("TRACE: DeviceListCtl::CheckDuplicationMonitor: [" + i.ToString() + "] " + this.miaMain.getTpCount(i).ToString());
                if (1 < this.miaMain.getTpCount(i))
                {
                    ret = true;
                }
            }
            return ret;
        }

        public int GetEntryListNum()
        {
            return this.dlaMain.getNumber();
        }

        public string GetEntryListStr(int no)
        {
            return this.dlaMain.getListStr(no);
        }

        #endregion methods

        #endregion public

        #region private methods

        // private methods
        private void makeDeviceListStr(StringBuilder str, int index)
        {
            // Resets the shared builder. The text is the name, then "  [instance ID]  ", then an
            // optional monitor part, then the status text.
            str.Length = 0;
            string nameStr = this.dlaMain.getListStr1(index);
            string instStr = "  [" + this.dlaMain.getInstId(index) + "]  ";

            string monitorStr = "";
            // The monitor part is only added for device types with a bit set in DRIVERS_TYPE_MASK.
            if (0 !=
                (this.dlaMain.getDevType(index) & DeviceInfoTypes.DRIVERS_TYPE_MASK))
            {
                // The monitor name prefers the EDID name, then the physical name, then the
                // Unregistered resource. The ID shows IDNotSet unless getRegEntryChk passes and
                // the ID is positive.
                int tmiaIndex =
                    this.miaMain.getTpInstToIndex(this.dlaMain.getInstId(index));
                if (0 <= tmiaIndex)
                {
                    var dispStr = new StringBuilder(1024);
                    dispStr.Append(" (");
                    if (0 < this.miaMain.getEdidName(tmiaIndex).Length)
                    {
                        System.Diagnostics.Trace.WriteLine("TRACE: makeDeviceListStr() EdidName=" + this.miaMain.getEdidName(tmiaIndex));
                        dispStr.Append(this.miaMain.getEdidName(tmiaIndex));
                    }
                    else if(0 < this.miaMain.getPhysicalName(tmiaIndex).Length)
                    {
                        System.Diagnostics.Trace.WriteLine("TRACE: makeDeviceListStr() PhysicalName=" + this.miaMain.getPhysicalName(tmiaIndex));
                        dispStr.Append(this.miaMain.getPhysicalName(tmiaIndex));
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine("TRACE: makeDeviceListStr() Unregistered");
                        dispStr.Append(" (" + Properties.Resources.Unregistered + ") ");
                    }
                    dispStr.Append(" : ");
                    if (false == this.miaMain.getRegEntryChk(tmiaIndex))
                    {
                        dispStr.Append(Properties.Resources.IDNotSet);
                    }
                    else if (0 < this.miaMain.getMoniID(tmiaIndex))
                    {
                        dispStr.Append(this.miaMain.getMoniID(tmiaIndex).ToString());
                    }
                    else
                    {
                        dispStr.Append(Properties.Resources.IDNotSet);
                    }
                    dispStr.Append(")    ");
                    monitorStr = dispStr.ToString();
                }
                else
                {
                    // A device of that type with no linked monitor shows the NotSet resource in
                    // place of the monitor part.
                    monitorStr = " (" + Properties.Resources.NotSet + ")   ";
                }
            }
            string statusStr = "";
            if (this.dlaMain.getNotUsed(index))
            {
                // COM devices (bit CONNECT_COM) are reported as failing install without a status
                // recheck.
                if (0 != (this.dlaMain.getDevType(index) &
                           DeviceInfoTypes.CONNECT_COM))
                {
                    System.Diagnostics.Trace.WriteLine("TRACE: makeDeviceListStr::makeDeviceListStr() NotUsed Install NG COM");
                    statusStr = Properties.Resources.InstallIsFailing;
                }
                else
                {
                    string chkInst = this.dlaMain.getInstId(index);
                    // Other devices are rechecked. Passing clears the status text. A zero saved CR
                    // value gives Invalidated when DN_HAS_PROBLEM is set, and install failing
                    // otherwise.
                    var chkSts = new DeviceStatusCheck(chkInst);
                    bool ret = chkSts.chkDevice();
                    if (true == ret)
                    {
                        System.Diagnostics.Trace.WriteLine("TRACE: makeDeviceListStr::makeDeviceListStr() NotUsed ReCheck OK USB Pr=" + chkSts.getSaveProb().ToString("X8") + " St=" + chkSts.getSaveSt().ToString("X8"));
                        statusStr = "";
                    }
                    else if (0 == (chkSts.getSaveCr()))
                    {
                        if (0 != (chkSts.getSaveSt() &
                                          DeviceNodeStatus.DN_HAS_PROBLEM))
                        {
                            System.Diagnostics.Trace.WriteLine("TRACE: makeDeviceListStr::makeDeviceListStr() NotUsed NotStart USB Pr=" + chkSts.getSaveProb().ToString("X8") + " St=" + chkSts.getSaveSt().ToString("X8"));
                            statusStr = Properties.Resources.Invalidated;
                        }
                        else
                        {
                            System.Diagnostics.Trace.WriteLine("TRACE: makeDeviceListStr::makeDeviceListStr() NotUsed Install NG USB Pr=" + chkSts.getSaveProb().ToString("X8") + " St=" + chkSts.getSaveSt().ToString("X8"));
                            statusStr = Properties.Resources.InstallIsFailing;
                        }
                        // When the recheck fails, the monitor part is dropped, so only the status
                        // text follows the instance ID. The branch below does the same.
                        monitorStr = "";
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine("TRACE: makeDeviceListStr::makeDeviceListStr() NotUsed Status NG USB");
                        statusStr = Properties.Resources.StatusCannotBeConfirmed;
                        monitorStr = "";
                    }
                }
            }
            str.Append(nameStr);
            str.Append(instStr);
            str.Append(monitorStr);
            str.Append(statusStr);
        }

        private void makeStatusListStr(StringBuilder str, int index)
        {
            // The text is the second list name followed by " (monitor : ID : health :
            // communication) ". With no linked monitor, only NotSet appears inside the
            // parentheses.
            str.Length = 0;
            string nameStr = this.dlaMain.getListStr2(index);

            string monitorStr = "";
            string healthStr = "";
            string commStr = "";

            int tmiaIndex =
                this.miaMain.getTpInstToIndex(this.dlaMain.getInstId(index));
            if (0 <= tmiaIndex)
            {
                var dispStr = new StringBuilder(1024);
                if (0 < this.miaMain.getEdidName(tmiaIndex).Length)
                {
                    dispStr.Append(this.miaMain.getEdidName(tmiaIndex));
                }
                else if (0 < this.miaMain.getPhysicalName(tmiaIndex).Length)
                {
                    dispStr.Append(this.miaMain.getPhysicalName(tmiaIndex));
                }
                else
                {
                    dispStr.Append(" (" + Properties.Resources.Unregistered + ") ");
                }
                dispStr.Append(" : ");
                if (false == this.miaMain.getRegEntryChk(tmiaIndex))
                {
                    dispStr.Append(Properties.Resources.IDNotSet);
                }
                else if (0 < this.miaMain.getMoniID(tmiaIndex))
                {
                    dispStr.Append(this.miaMain.getMoniID(tmiaIndex).ToString());
                }
                else
                {
                    dispStr.Append(Properties.Resources.IDNotSet);
                }
                monitorStr = dispStr.ToString();

                var sts = new DeviceStatusCheck(this.dlaMain.getInstId(index));
                // chkChildDevice decides the health text. When it fails, each saved child's
                // instance, ST, PROB, CR and check result are traced.
                bool chk = sts.chkChildDevice();
                if (true == chk)
                {
                    healthStr = " : " + Properties.Resources.DeviceNormal;
                }
                else
                {
                    healthStr = " : " + Properties.Resources.DeviceAbnormal;
                    for (int i = 0; i < sts.getSaveChildNum; i++)
                    {
                        System.Diagnostics.Trace.WriteLine("TRACE: DeviceListCtl::makeStatusListStr: [" + i.ToString() +
                            "] INST:" + sts.getSaveChildInst(i) +
                            " ST:0x" + sts.getSaveChildSt(i).ToString("X8") +
                            " PROB:0x" + sts.getSaveChildProb(i).ToString("X8") +
                            " CR:0x" + sts.getSaveChildCr(i).ToString("X8") +
                            " CHK:" + sts.getSaveChildChk(i).ToString()
                            );
                    }
                }
                // The communication text is the CommunicationEnabled resource whenever a monitor
                // is linked; no check feeds it.
                commStr = " : " + Properties.Resources.CommunicationEnabled;
            }
            else
            {
                monitorStr = Properties.Resources.NotSet;
            }

            str.Append(nameStr);
            str.Append(" (");
            str.Append(monitorStr);
            str.Append(healthStr);
            str.Append(commStr);
            str.Append(") ");
        }

        /// <summary>
        /// True for a COM-type device (bit CONNECT_COM) whose instance ID is found by
        /// getPortToIndex.
        /// </summary>
        private bool checkComInstall(int index)
        {
            if ((0 != (this.dlaMain.getDevType(index) & DeviceInfoTypes.CONNECT_COM)) &&
                 (0 <= this.dsaMain.getPortToIndex(this.dlaMain.getInstId(index))))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True for a device type of exactly DRIVERS_TO_UNKNOWN_LIST, or when a service entry for the
        /// instance has a non-empty port.
        /// </summary>
        private bool checkComDriver(int index)
        {
            if (DeviceInfoTypes.DRIVERS_TO_UNKNOWN_LIST ==
                this.dlaMain.getDevType(index))
            {
                return true;
            }
            int ind = this.dsaMain.getInstToIndex(this.dlaMain.getInstId(index));
            if (0 <= ind && 0 < this.dsaMain.getPort(ind).Length)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks the smallest positive monitor ID that no service entry uses, or else one past the
        /// largest, capped at 99. Non-positive IDs are ignored, and a list without positive IDs
        /// gives 1. Example: IDs 1, 2, 4 give maxNum 4 and flags 1,1,0,1, so 3 is returned. IDs 1,
        /// 2 leave no gap, so maxNum + 1 = 3 is returned.
        /// </summary>
        public int getNewMoniID
        {
            get
            {
                int retMoniID = 0;
                int maxNum = 0;
                for (int i = 0 ; i < (this.dsaMain.getNumber()) ; i++)
                {
                    if ((0 < this.dsaMain.getMoniID(i)) &&
                        (maxNum < this.dsaMain.getMoniID(i)))
                    {
                        maxNum = this.dsaMain.getMoniID(i);
                    }
                }

                int[] IDflg = new int[maxNum + 1];

                if (0 < maxNum)
                {
                    for (int j = 0 ; j < maxNum ; j++)
                    {
                        IDflg[j] = 0;
                    }

                    for (int j = 0 ; j < (this.dsaMain.getNumber()); j++)
                    {
                        if (0 < this.dsaMain.getMoniID(j))
                        {
                            // IDflg is indexed by ID - 1, so ID n marks slot n-1, and the last
                            // slot stays unused.
                            IDflg[this.dsaMain.getMoniID(j) - 1] = 1;
                        }
                    }
                }

                if (0 < maxNum)
                {
                    for (int j = 0 ; j < maxNum ; j++)
                    {
                        if (0 == IDflg[j])
                        {
                            retMoniID = j + 1;
                            break;
                        }
                    }
                    if (0 == retMoniID)
                    {
                        retMoniID = maxNum + 1;
                    }

                    // Keeps the result at or below 99, even when 99 is already taken.
                    if (99 < retMoniID)
                    {
                        retMoniID = 99;
                    }
                }
                else
                {
                    retMoniID = 1;
                }

                return retMoniID;
            }
        }

        #endregion private methods

    }
}
