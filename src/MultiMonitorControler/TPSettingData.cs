/*
 * Builds a model of which monitors are linked to which touch or mouse input parts. UPDATE clears
 * state through INIT, counts monitors through the unmanaged layer, and creates one DisplayData per
 * monitor. It then matches those monitors against the DevServiceList entries and the DeviceListCtl
 * device list in successive passes, each appending entries to a flat raw list and setting flags in
 * arrays the passes share. The raw list then gets mirror flags and touch counts, and is grouped by
 * monitor device name into DisplayList, which the (Num, Sub) accessors, the list builders and the
 * duplicate check read. INIT or UPDATE must run before any accessor, because both lists start out
 * null.
 */
using System;
using System.Diagnostics;
using Calibration.DriverCommunication;
using MultiMonitorControler.Unmanaged;
using MultiMonitorControler.RegstryAccess;
using MultiMonitorControler.DeviceInfomation;
using MultiMonitorControler.DevServiceInfomation;
using MultiMonitorControler.Properties;

namespace MultiMonitorControler
{
    /// <summary>
    /// Holds two views of the same DisplayData objects: a flat raw list filled by the UPDATE
    /// passes, and a grouped list built from it by ReSortingDisplayList. Public callers see only
    /// the grouped view through (Num, Sub) pairs, except for the RectX/RectY folds, which read the
    /// flat list.
    /// </summary>
    internal class TPSettingData
    {
        /// <summary>
        /// Monitor count taken from getMonitorNumber during UPDATE; the link passes use it as the
        /// loop bound over the per-monitor arrays.
        /// </summary>
        int numMonitor;
        /// <summary>
        /// Flat list of DisplayData, one per monitor-to-part link, plus one placeholder per monitor
        /// that got no link; null until INIT runs.
        /// </summary>
        System.Collections.ArrayList RawDisplayList;
        /// <summary>
        /// List of ArrayLists, one inner list per distinct MonitorDeviceName, each holding the raw
        /// entries for that name in raw-list order; null until INIT runs.
        /// </summary>
        System.Collections.ArrayList DisplayList;

        // constructor
        public TPSettingData()
        {
            // Only the counter is set here; both lists stay null, so any accessor, Count or Rect
            // fold called before INIT or UPDATE throws NullReferenceException.
            numMonitor = 0;
        }

        /// <summary>
        /// Num selects the group (one monitor device name) and Sub selects an entry inside that
        /// group; an index outside either list makes the ArrayList indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        DisplayData GetDisplayData(int Num, int Sub)
        {
            System.Collections.ArrayList _displayList = GetDisplays(Num);
            return (DisplayData)_displayList[Sub];
        }

        /// <summary>
        /// Returns the inner group list itself rather than a copy, so changes to its DisplayData
        /// objects are seen by every later accessor call.
        /// </summary>
        System.Collections.ArrayList GetDisplays(int Num)
        {
            return (System.Collections.ArrayList)DisplayList[Num];
        }

        /// <summary>
        /// Each of these accessors goes through GetDisplayData, so each shares its index rules; Sub
        /// 0 is the first raw entry that was grouped under that device name.
        /// </summary>
        public UnmanagedControler.DISPLAY_DEVICE displayInfos(int Num, int Sub) { return GetDisplayData(Num, Sub).displayInfos; }
        public UnmanagedControler.RECT displayRects(int Num, int Sub) { return GetDisplayData(Num, Sub).displayRects; }
        public UnmanagedControler.PHYSICAL_MONITOR monitors(int Num, int Sub) { return GetDisplayData(Num, Sub).monitors; }
        public UnmanagedControler.DIGIMON_INFO digimonInfos(int Num, int Sub) { return GetDisplayData(Num, Sub).digimonInfos; }
        public string getKey(int Num, int Sub) { return GetDisplayData(Num, Sub).getKey; }
        public string getRegFile(int Num, int Sub) { return GetDisplayData(Num, Sub).getRegFile; }
        public string getPort(int Num, int Sub) { return GetDisplayData(Num, Sub).getPort; }
        public int getMoniID(int Num, int Sub) { return GetDisplayData(Num, Sub).getMoniID; }
        /// <summary>
        /// Writes into the DisplayData object held by both lists, so the new MoniID is also seen
        /// through the raw list and by Duplicate.
        /// </summary>
        public void setMoniID(int Num, int Sub, int MoniID) { GetDisplayData(Num, Sub).setMoniID = MoniID; }
        public bool getEntryChk(int Num, int Sub) { return GetDisplayData(Num, Sub).getEntryChk; }

        /// <summary>
        /// Number of groups, meaning distinct monitor device names, not the number of raw entries.
        /// </summary>
        public int Count { get { return DisplayList.Count; } set { } }
        /// <summary>
        /// Number of raw entries grouped under group Num; greater than 1 when several parts or
        /// mirrored outputs share one device name.
        /// </summary>
        public int duplicationCount(int Num) { return GetDisplays(Num).Count; }

        // ソート
        void ReSortingDisplayList()
        {
            // Groups RawDisplayList into DisplayList by MonitorDeviceName, keeping the order in
            // which each name is first seen. For raw entries A1, B1, A2 the result is [[A1, A2],
            // [B1]]. It only appends, so it relies on INIT having emptied DisplayList first.
            bool _bFlag;
            int _DispCount;
            System.Collections.ArrayList _displayList;
            DisplayData _displayData;
            System.Collections.ArrayList _sortDisplayList;

            // Each raw entry is compared only with the first entry of each existing group, which
            // is enough because every entry in a group has the same name.
            foreach (DisplayData vDisp in RawDisplayList)
            {
                _bFlag = true;

                for (_DispCount = 0; _DispCount < DisplayList.Count; _DispCount++)
                {
                    _displayList = (System.Collections.ArrayList)DisplayList[_DispCount];
                    _displayData = (DisplayData)_displayList[0];

                    // Uses the C# string == operator, so this grouping is case-sensitive, unlike
                    // the Misc.CompareStringToUpper matching used elsewhere in this class.
                    if (vDisp.MonitorDeviceName == _displayData.MonitorDeviceName)
                    {
                        ((System.Collections.ArrayList)DisplayList[_DispCount]).Add(vDisp);
                        _bFlag = false;
                        break;
                    }
                }

                // No group matched, so a new group is started with this entry as its head, and
                // later entries of the same name join it.
                if (_bFlag)
                {
                    _sortDisplayList = new System.Collections.ArrayList();
                    _sortDisplayList.Add(vDisp);
                    DisplayList.Add(_sortDisplayList);
                }
            }
        }

        // 情報初期化
        public void INIT()
        {
            // Replaces both lists with new empty ones; every update pass appends to these lists,
            // so skipping this step would mix old and new entries.
            RawDisplayList = new System.Collections.ArrayList();
            DisplayList = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Linear search over the first devNum instance IDs of devMain, matched through
        /// Misc.CompareStringToUpper; with devNum 0 it returns false at once.
        /// </summary>
        bool chkDevInst(string devInst, int devNum, DeviceListCtl devMain)
        {
            string _strDevInst;
            bool _bFind = false;
            for (int idxDev = 0; idxDev < devNum; idxDev++)
            {
                _strDevInst = devMain.getIndexToInstId(idxDev);
                if (Misc.CompareStringToUpper(devInst, _strDevInst))
                {
                    _bFind = true;
                    break;
                }
            }

            // The trace records both the searched instance and the result, so every lookup shows
            // up in the log whether it succeeds or not.
            Trace.WriteLine("TRACE: TPSettingData::chkDevInst()  Find=" + devInst + " " + _bFind.ToString());
            return _bFind;
        }

        // 更新
        public void UPDATE2()
        {
            Trace.WriteLine("TRACE: TPSettingData::UPDATE2() in");

            // 情報初期化
            INIT();

            // モニタ情報取得
            UPDATE2_GET_MONITORS();

            // REED専用パーツ取得
            UPDATE2_GET_LINK_TPS();

            Trace.WriteLine("TRACE: TPSettingData::UPDATE2() out");
        }

        public void UPDATE2_GET_MONITORS()
        {
        }

        public void UPDATE2_GET_LINK_TPS()
        {
            // DeviceListCtlを取得
            // ここでモニタ情報とTP情報は独立します
            DeviceListCtl _devMain = new DeviceListCtl(null, DeviceInfoTypes.DRIVERS_TO_STATUS_LIST, DeviceListTypes.DEVICE_LIST, Settings.Default.StateListSortType);
            int _DevNum = _devMain.GetEntryListNum();

            DevServiceList _DsaMain = new DevServiceList();
            int _DsaNum = _DsaMain.getNumber();
        }

        // RAWデータ取得とソート
        public void UPDATE()
        {
            // Rebuilds both lists from scratch. The order of the passes matters: each link pass
            // marks the monitors and service entries it uses, and later passes skip those. Mirror
            // flags and touch counts are computed over the finished raw list, and grouping comes
            // last because DisplayList is derived from the raw list.
            Trace.WriteLine("TRACE: TPSettingData::UPDATE() in");

            int idxMoni;
            int idxDsa;

            // 情報初期化
            INIT();

            // モニタ情報取得
            getMonitorNumber(out numMonitor);
            // Both per-monitor arrays are one slot longer than numMonitor; the loops below fill
            // only indexes 0 to numMonitor-1, so the last slot keeps its default (null / false).
            // With numMonitor 0 they still have one slot each.
            DisplayData[] _ddArr = new DisplayData[numMonitor + 1];
            bool[] _ddEntry = new bool[numMonitor + 1];

            // WDDM/Mirroring判定
            bool _bWDDM = true;
            // A monitor whose digimonInfos.typeWDDM is 0 clears _bWDDM, so the flag stays true
            // only when every monitor reports a nonzero value. With no monitors the loop does not
            // run and the flag stays true.
            for (idxMoni = 0; idxMoni < numMonitor; idxMoni++)
            {
                // Monitor indexes are 1-based (idxMoni + 1), here and in every RawDisplayList
                // entry.
                _ddArr[idxMoni] = new DisplayData(idxMoni + 1, 0, "", null);

                _ddEntry[idxMoni] = false;

                // Once false, _bWDDM never returns to true, because a nonzero value keeps the
                // current flag value instead of setting true.
                _bWDDM = (0 == _ddArr[idxMoni].digimonInfos.typeWDDM) ? false : _bWDDM;
            }

            // D&D情報
            DevServiceList _DsaMain = new DevServiceList();
            // Service entries are copied into a local array of _DsaNum + 1 slots. The extra slot
            // keeps null and false, as in the monitor arrays.
            int _DsaNum = _DsaMain.getNumber();
            DevServiceInfo[] _dsaArr = new DevServiceInfo[_DsaNum + 1];
            bool[] _dsaEntry = new bool[_DsaNum + 1];

            // Every copied service entry starts unlinked; the link passes set its flag once it has
            // been attached to a monitor.
            for (idxDsa = 0; idxDsa < _DsaNum; idxDsa++)
            {
                _dsaArr[idxDsa] = _DsaMain.getArrCopy(idxDsa);
                _dsaEntry[idxDsa] = false;
            }

            // デバイス情報
            DeviceListCtl _DevMain = new DeviceListCtl(null, DeviceInfoTypes.DRIVERS_TO_STATUS_LIST, DeviceListTypes.DEVICE_LIST, Settings.Default.StateListSortType);
            // One device list is built here and passed to each link pass, so chkDevInst checks
            // every candidate against the same list.
            int _DevNum = _DevMain.GetEntryListNum();

            // The digital-monitor pass runs only when every monitor reported WDDM. It runs before
            // the mouse-mapping pass, which skips service entries already flagged, so a part
            // linked here is not linked a second time. UPDATE_not_link then adds a placeholder for
            // each monitor still unflagged.
            if (_bWDDM)
            {
                // デジタルモニタ接続情報登録
                UPDATE_digimon_link(numMonitor, _ddArr, ref _ddEntry, _DsaNum, _dsaArr, ref _dsaEntry, _DevNum, _DevMain);
            }

            // マウスマッピング情報登録
            UPDATE_mouse_link(numMonitor, _ddArr, ref _ddEntry, _DsaNum, _dsaArr, ref _dsaEntry, _DevNum, _DevMain);

            // 未登録モニター情報
            UPDATE_not_link(numMonitor, _ddArr, ref _ddEntry, _DsaNum, _dsaArr, ref _dsaEntry, _DevNum, _DevMain);

            // ミラー表示フラグ更新
            UPDATE_monitor_type_mirr();

            // TP登録数
            UPDATE_link_count();

            // ダンプ
            UPDATE_dump();

            // ソート
            ReSortingDisplayList();

            Trace.WriteLine("TRACE: TPSettingData::UPDATE() out");
        }

        void UPDATE_xxx1()
        {
        }


        /// <summary>
        /// First link pass: for each monitor that has a touch instance, finds the service entry
        /// whose key matches the monitor's panel instance ID and records a mouse or touch link in
        /// RawDisplayList. Both flag arrays are updated for each link made. Any exception stops the
        /// pass but keeps the entries added so far.
        /// </summary>
        void UPDATE_digimon_link(int ddNum, DisplayData[] ddArr, ref bool[] ddEntry, int dsaNum, DevServiceInfo[] dsaArr, ref bool[] dsaEntry, int devNum, DeviceListCtl devMain)
        {
            int idxMoni;
            int idxDsa;
            string _str;

            // D&D情報とデジタルモニタ情報の突き合わせで情報を取り出す
            Trace.WriteLine("TRACE: ------------------------------------------------");
            Trace.WriteLine("TRACE: Monitor Digimon Link Entry");
            Trace.WriteLine("TRACE: ------------------------------------------------");

            try
            {
                // Loops over ddNum monitors, the count UPDATE passes in, and skips any monitor
                // whose digimonInfos.touchInst is empty.
                for (idxMoni = 0; idxMoni < ddNum; idxMoni++)
                {
                    Trace.WriteLine("TRACE: Monitor Digimon Link Entry Step 1");

                    // デジタルモニタであるか。
                    if (0 < ddArr[idxMoni].digimonInfos.touchInst.Length)
                    {
                        Trace.WriteLine("TRACE: Monitor Digimon Link Entry Step 2");

                        // パネル接続名。
                        string _strDispTPInst = ddArr[idxMoni].getTpParID;

                        // モニタ状態リストに存在するか。
                        if (chkDevInst(_strDispTPInst, devNum, devMain))
                        {
                            // Service keys use '#' where instance IDs use '\\', so the instance is
                            // converted before it is compared. For example A\B\C becomes A#B#C.
                            Trace.WriteLine("TRACE: Monitor Digimon Link Entry Step 3");

                            // '\' --> '#' に変換する
                            string _strKey = _strDispTPInst.Replace('\\', '#');

                            // If no key matches, these defaults stay in place: an empty monitor
                            // symbol and parts type 0.
                            string _strDriverMoniSym = "";
                            int _partsType = 0;

                            // The first matching service entry wins; after the break, idxDsa still
                            // points at it and is used below to register and flag that entry.
                            for (idxDsa = 0; idxDsa < dsaNum; idxDsa++)
                            {
                                string _strD3Key = dsaArr[idxDsa].getKey;

                                // 突き合わせ成功。
                                if (Misc.CompareStringToUpper(_strKey, _strD3Key))
                                {
                                    // モニタデバイス名。
                                    _strDriverMoniSym = dsaArr[idxDsa].getMoniSymbol;

                                    // パーツ種類取得。
                                    _partsType = dsaArr[idxDsa].getPartsType;

                                    break;
                                }
                            }

                            // 情報を入れ込む
                            // マウス
                            if ((int)DevServiceInfo.DDA_PARTS_TYPE.DDA_PT_MOUSE == _partsType)
                            {
                                // A mouse part is linked only if the monitor symbol held by the
                                // service entry also matches this monitor's monitorSymbol;
                                // otherwise nothing is added and both flags stay unset.
                                Trace.WriteLine("TRACE: Monitor Digimon Link Entry Step 4");

                                // ドライバ突き合わせ用モニタ名（デバイスパス。）
                                _str = ddArr[idxMoni].digimonInfos.monitorSymbol;

                                // モニタ == マウス
                                if (Misc.CompareStringToUpper(_strDriverMoniSym, _str))
                                {
                                    // The raw input device is resolved by reading the symbol from
                                    // TouchDevice and mapping it back to an instance ID through
                                    // the registry accessor built on the '#' key.
                                    Trace.WriteLine("TRACE: Monitor Digimon Link Entry Step 4-1");

                                    DriverRegAccessParts _RegAcc = new DriverRegAccessParts(_strKey, "");
                                    TouchDevice _TpDevMain = new TouchDevice(_strDispTPInst, true);

                                    string _strRawDevInst = _RegAcc.SymbolToInst(_TpDevMain.rawInputDeviceSymbol);
                                    string _strRawDevSym = _TpDevMain.rawInputDeviceSymbol;

                                    // The new entry is the last item of RawDisplayList, so the
                                    // three setters below reach it through Count - 1. The touch
                                    // count of 1 is a starting value that UPDATE_link_count later
                                    // replaces.
                                    Trace.WriteLine("TRACE: Monitor Digimon Link Entry Step 4-2");

                                    // RAWデータに登録。
                                    RawDisplayList.Add(new DisplayData(idxMoni + 1, _partsType, _strRawDevInst, dsaArr[idxDsa]));
                                    ((DisplayData)RawDisplayList[RawDisplayList.Count - 1]).SetTouchInst(_strRawDevInst);
                                    ((DisplayData)RawDisplayList[RawDisplayList.Count - 1]).SetTouchSymbol(_strRawDevSym);
                                    ((DisplayData)RawDisplayList[RawDisplayList.Count - 1]).SetTouchCount(1);

                                    // Setting both flags keeps the mouse-mapping pass from reusing
                                    // this service entry and keeps UPDATE_not_link from adding a
                                    // placeholder for this monitor.
                                    dsaEntry[idxDsa] = true;
                                    ddEntry[idxMoni] = true;
                                    Trace.WriteLine("TRACE:  DevServiceInfo[" + idxDsa.ToString() + "] DisplayData[" + idxMoni.ToString() + "] DISPLAY=" + ddArr[idxMoni].getDeviceName + " Mouse Parts");
                                }
                            }
                            // タッチ
                            else if ((int)DevServiceInfo.DDA_PARTS_TYPE.DDA_PT_TOUCH == _partsType)
                            {
                                // A touch part is registered without the monitor-symbol check used
                                // for mice, and with an empty raw instance, so no raw input lookup
                                // is done.
                                Trace.WriteLine("TRACE: Monitor Digimon Link Entry Step 5");

                                // RAWデータに登録。
                                RawDisplayList.Add(new DisplayData(idxMoni + 1, _partsType, "", dsaArr[idxDsa]));
                                dsaEntry[idxDsa] = true;
                                ddEntry[idxMoni] = true;
                                Trace.WriteLine("TRACE:  DevServiceInfo[" + idxDsa.ToString() + "] DisplayData[" + idxMoni.ToString() + "] DISPLAY=" + ddArr[idxMoni].getDeviceName + " Touch Parts");
                            }
                        }
                    }
                }
            }
            catch
            {
               // The bare catch swallows every exception from this pass; UPDATE carries on with
               // the next pass using whatever was added and flagged so far.
               Trace.WriteLine("CATCH: Monitor Digimon Link Entry");
            }
        }

        /// <summary>
        /// Second link pass: for each service entry not yet flagged, looks for a monitor whose
        /// symbol or instance matches the monitor name stored in the entry. If the entry is a mouse
        /// part whose device instance is still present, it is registered against that monitor.
        /// </summary>
        void UPDATE_mouse_link(int ddNum, DisplayData[] ddArr, ref bool[] ddEntry, int dsaNum, DevServiceInfo[] dsaArr, ref bool[] dsaEntry, int devNum, DeviceListCtl devMain)
        {
            int idxDsa;
            int idxMoni = 0;

            Trace.WriteLine("TRACE: ------------------------------------------------");
            Trace.WriteLine("TRACE: Monitor Mouse Mapping Link Entry");
            Trace.WriteLine("TRACE: ------------------------------------------------");

            try
            {
                // Entries flagged by the digital-monitor pass are skipped, so this pass only sees
                // parts that pass did not link.
                for (idxDsa = 0; idxDsa < dsaNum; idxDsa++)
                {
                    Trace.WriteLine("TRACE: Monitor Mouse Mapping Link Entry Step 1");

                    if (!dsaEntry[idxDsa])
                    {
                        Trace.WriteLine("TRACE: Monitor Mouse Mapping Link Entry Step 2");

                        // An empty monitor name in the entry skips the monitor search and leaves
                        // _partsType at 0.
                        string _strTar = dsaArr[idxDsa].getMoniSymbol;
                        int _partsType = 0;

                        if (0 < _strTar.Length)
                        {
                            // idxMoni is declared outside this loop, so after a break it still
                            // holds the matched monitor's index, which the registration below
                            // uses.
                            for (idxMoni = 0; idxMoni < numMonitor; idxMoni++)
                            {
                                // マルチモニタが登録済みのものを探す。
                                string _strDigiMoniSym = ddArr[idxMoni].digimonInfos.monitorSymbol;

                                // スロットにアクセスしているか。
                                if (_strTar.Substring(0, 1).CompareTo(@"\") != 0)
                                {
                                    // A target that does not start with a backslash is compared
                                    // against the monitor's instance ID instead of its device
                                    // symbol. The Substring call is reached only after the length
                                    // check above, so it always has a first character.
                                    _strDigiMoniSym = ddArr[idxMoni].digimonInfos.monitorInst;
                                }

                                // 突き合わせ成功すれば、...
                                if (Misc.CompareStringToUpper(_strTar, _strDigiMoniSym))
                                {
                                    // D&Dのパーツ種類。
                                    _partsType = dsaArr[idxDsa].getPartsType;
                                    // The parts type is read only on a match; without one,
                                    // _partsType keeps its starting value and the type test below
                                    // decides what happens.
                                    break;
                                }
                            }
                        }

                        Trace.WriteLine("TRACE: Monitor Mouse Mapping Link Entry Step 3");

                        // マウス以外であれば、...
                        if ((int)DevServiceInfo.DDA_PARTS_TYPE.DDA_PT_MOUSE != _partsType)
                        {
                            // Non-mouse parts are only traced here; they stay unflagged, and this
                            // pass adds nothing for them.
                            Trace.WriteLine("TRACE: partsType=" + _partsType.ToString());
                        }
                        else
                        {
                            Trace.WriteLine("TRACE: Monitor Mouse Mapping Link Entry Step 4");

                            // Reverses the conversion of the first pass: '#' in the key becomes
                            // '\\' to form the device instance ID checked against the device list.
                            string _strKey = dsaArr[idxDsa].getKey;
                            string _strDev1 = _strKey.Replace('#', '\\');

                            // A mouse part whose instance is missing from the device list is
                            // traced and left unflagged.
                            bool _bValid = chkDevInst(_strDev1, devNum, devMain);
                            // モニタが存在しあるか。
                            if (!_bValid)
                            {
                                Trace.WriteLine("TRACE: chkDevInst()=false");
                            }
                            else
                            {
                                Trace.WriteLine("TRACE: Monitor Mouse Mapping Link Entry Step 5");

                                // Same raw-input lookup as in the first pass, but it starts from
                                // the instance rebuilt from the service key rather than from the
                                // monitor's panel ID.
                                DriverRegAccessParts _RegAcc = new DriverRegAccessParts(_strKey, "");
                                TouchDevice _TpDevMain = new TouchDevice(_strDev1, true);
                                string _strRawDevInst = _RegAcc.SymbolToInst(_TpDevMain.rawInputDeviceSymbol);
                                string _strRawDevSym = _TpDevMain.rawInputDeviceSymbol;

                                Trace.WriteLine("TRACE: Monitor Mouse Mapping Link Entry Step 6");

                                // RAWリストに登録。
                                RawDisplayList.Add(new DisplayData(idxMoni + 1, _partsType, _strRawDevInst, dsaArr[idxDsa]));
                                ((DisplayData)RawDisplayList[RawDisplayList.Count - 1]).SetTouchInst(_strRawDevInst);
                                ((DisplayData)RawDisplayList[RawDisplayList.Count - 1]).SetTouchSymbol(_strRawDevSym);
                                ((DisplayData)RawDisplayList[RawDisplayList.Count - 1]).SetTouchCount(1);

                                // Flags the service entry and the matched monitor so that
                                // UPDATE_not_link does not add a placeholder for this monitor.
                                dsaEntry[idxDsa] = true;
                                ddEntry[idxMoni] = true;
                                Trace.WriteLine("TRACE:  DevServiceInfo[" + idxDsa.ToString() + "] DisplayData[" + idxMoni.ToString() + "] DISPLAY=" + ddArr[idxMoni].getDeviceName + " Mouse Parts (no digimon)");
                            }
                        }
                    }
                }
            }
            catch
            {
               // Swallows any exception like the other passes, keeping the entries added before
               // it.
               Trace.WriteLine("CATCH: Monitor Mouse Mapping Link Entry");
            }
        }

        /// <summary>
        /// Last link pass: adds a single-argument DisplayData placeholder for each monitor the
        /// earlier passes did not flag, so each monitor index appears in RawDisplayList at least
        /// once, unless an exception ends the loop.
        /// </summary>
        void UPDATE_not_link(int ddNum, DisplayData[] ddArr, ref bool[] ddEntry, int dsaNum, DevServiceInfo[] dsaArr, ref bool[] dsaEntry, int devNum, DeviceListCtl devMain)
        {
            int idxMoni;

            Trace.WriteLine("TRACE: ------------------------------------------------");
            Trace.WriteLine("TRACE: Monitor Not Link Entry");
            Trace.WriteLine("TRACE: ------------------------------------------------");

            try
            {
                // 未登録
                for (idxMoni = 0; idxMoni < numMonitor; idxMoni++)
                {
                    // Traces each monitor's flag before the check, so the log shows which monitors
                    // were already linked.
                    Trace.WriteLine("TRACE: +++++++++++++++++++++++++++++++++");
                    Trace.WriteLine("TRACE:  DisplayData[" + idxMoni.ToString() + "] Entry=" + ddEntry[idxMoni].ToString());

                    if (!ddEntry[idxMoni])
                    {
                        // The placeholder carries only the 1-based monitor number and no part, key
                        // or service entry.
                        RawDisplayList.Add(new DisplayData(idxMoni + 1));
                        // Setting the flag here keeps the shared array consistent with
                        // RawDisplayList for any later user of it.
                        ddEntry[idxMoni] = true;
                        Trace.WriteLine("TRACE:  DisplayData[" + idxMoni.ToString() + "] DISPLAY=" + ddArr[idxMoni].getDeviceName + " Link None");
                    }
                }
            }
            catch
            {
               // Swallows any exception, keeping the placeholders added before it.
               Trace.WriteLine("CATCH: Monitor Not Link Entry");
            }
        }

        void UPDATE_not_wddm_link(allMonitors allMoni, int ddNum, DisplayData[] ddArr, ref bool[] ddEntry, int dsaNum, DevServiceInfo[] dsaArr, ref bool[] dsaEntry, int devNum, DeviceListCtl devMain)
        {
            int idxMoni;
            int idxDsa;

            // D&D情報とデジタルモニタ情報の突き合わせで情報を取り出す
            Trace.WriteLine("TRACE: ------------------------------------------------");
            Trace.WriteLine("TRACE: Monitor Entry check");
            Trace.WriteLine("TRACE: ------------------------------------------------");

            try
            {
                for (idxMoni = 0; idxMoni < allMoni.allMoniNum; idxMoni++)
                {
                    string _strDeviceID = allMoni.GetMonitorDeviceID(idxMoni);
                    Trace.WriteLine("TRACE: Monitor Entry target symbol= " + _strDeviceID);

                    bool _bEntry = false;

                    for (int idxRaw = 0; idxRaw < RawDisplayList.Count; idxRaw++)
                    {
                        DisplayData _DispTmp = (DisplayData)RawDisplayList[idxRaw];
                        string _strTmp = _DispTmp.digimonInfos.monitorSymbol;
                        if (Misc.CompareStringToUpper(_strDeviceID, _strTmp))
                        {
                            Trace.WriteLine("TRACE: Monitor Entry OK " + _DispTmp.displayInfos.DeviceName + " " + _DispTmp.digimonInfos.monitorSymbol);
                            _bEntry = true;
                            break;
                        }
                    }

                    if (!_bEntry)
                    {
                        // 各モニタのデバイス名（DISPLAY？）
                        string _strMoniName = allMoni.GetMonitorDeviceName(idxMoni);

                        for (int idxUsed = 0; idxUsed < numMonitor; idxUsed++)
                        {
                            // 利用可能モニタの名前。（DISPLAY？）
                            string _strName = ddArr[idxUsed].displayInfos.DeviceName;

                            // 各モニタの名前と利用可能モニタの名前が一致 == 主側であること。
                            if (Misc.CompareStringToUpper(_strMoniName, _strName))
                            {
                                Trace.WriteLine("TRACE: Monitor Entry Add " + _strMoniName + " " + allMoni.GetMonitorDeviceID(idxMoni));
                                Trace.WriteLine("TRACE: Monitor Entry Add dsaNum=" + dsaNum.ToString());

                                // D&Dの情報に追加情報が入ってくれば追加する。
                                for (idxDsa = 0; idxDsa < dsaNum; idxDsa++)
                                {
                                    Trace.WriteLine("TRACE: +++++++++++++++++++++++++++++++++");
                                    Trace.WriteLine("TRACE:  DevServiceInfo[" + idxDsa.ToString() + "] key=" + dsaArr[idxDsa].getKey + " moni=" + dsaArr[idxDsa].getMoniSymbol + " Entry=" + dsaEntry[idxDsa].ToString());

                                    // 未登録モニタでない。
                                    if (!dsaEntry[idxDsa])
                                    {
                                        // パーツ置き場のモニタ名。
                                        string _strTar = dsaArr[idxDsa].getMoniSymbol;

                                        // 未登録モニタと一致するもの発見。（基本はマウスのみ。）
                                        if (Misc.CompareStringToUpper(_strTar, _strDeviceID))
                                        {
                                            // パーツ種類取得。
                                            int _partsType = dsaArr[idxDsa].getPartsType;

                                            // マウス以外であれば、...
                                            if ((int)DevServiceInfo.DDA_PARTS_TYPE.DDA_PT_MOUSE != _partsType)
                                            {
                                                Trace.WriteLine("TRACE: partsType=" + _partsType.ToString());
                                            }
                                            else
                                            {
                                                string _strKey = dsaArr[idxDsa].getKey;
                                                string _strDev1 = _strKey.Replace('#', '\\');

                                                bool _bValid = chkDevInst(_strDev1, devNum, devMain);
                                                // モニタが存在しあるか。
                                                if (!_bValid)
                                                {
                                                    Trace.WriteLine("TRACE: chkDevInst()=false");
                                                }
                                                else
                                                {
                                                    DriverRegAccessParts _RegAcc = new DriverRegAccessParts(_strKey, "");
                                                    TouchDevice _TpDevMain = new TouchDevice(_strDev1, true);

                                                    string _strRawDevInst = _RegAcc.SymbolToInst(_TpDevMain.rawInputDeviceSymbol);
                                                    string _strRawDevSym = _TpDevMain.rawInputDeviceSymbol;

                                                    // RAWリストに登録。
                                                    RawDisplayList.Add(new DisplayData(idxUsed + 1, _partsType, _strRawDevInst, dsaArr[idxDsa]));
                                                    ((DisplayData)RawDisplayList[RawDisplayList.Count - 1]).SetTouchInst(_strRawDevInst);
                                                    ((DisplayData)RawDisplayList[RawDisplayList.Count - 1]).SetTouchSymbol(_strRawDevSym);
                                                    ((DisplayData)RawDisplayList[RawDisplayList.Count - 1]).SetTouchCount(1);

                                                    ((DisplayData)RawDisplayList[RawDisplayList.Count - 1]).SetMonitorInst(_strDeviceID);
                                                    ((DisplayData)RawDisplayList[RawDisplayList.Count - 1]).SetMonitorSymbol(_strDeviceID);

                                                    dsaEntry[idxDsa] = true;
                                                    Trace.WriteLine("TRACE:  DevServiceInfo[" + idxDsa.ToString() + "] DisplayData[" + idxUsed.ToString() + "] DISPLAY=" + ddArr[idxUsed].getDeviceName + " Mouse Parts (no digimon)");
                                                }
                                            } // end if 分岐
                                        } // end if 対象のモニタ
                                    }
                                } // end for D&D情報

                                // 発見したら抜ける
                                break;
                            } // end if 発見

                        } // end for 利用可能モニタ情報
                    }
                }
            }
            catch
            {
               Trace.WriteLine("CATCH: Monitor Entry check");
            }
        }

        /// <summary>
        /// Marks mirrored outputs. If two raw entries share a display DeviceName but have different
        /// monitor instances, every entry with that DeviceName gets TYPE_MIRR. For example, entries
        /// (DISPLAY1, M1) and (DISPLAY1, M2) both get the flag, while an entry on another display
        /// is left unchanged.
        /// </summary>
        void UPDATE_monitor_type_mirr()
        {
            Trace.WriteLine("TRACE: ------------------------------------------------");
            Trace.WriteLine("TRACE: Monitor Update Mirr info");
            Trace.WriteLine("TRACE: ------------------------------------------------");

            int idx1;
            int idx2;
            try
            {
                // This is a quadratic scan over RawDisplayList; for a display that has already
                // been marked, the flag is set again, which gives the same result.
                for (idx1 = 0; idx1 < RawDisplayList.Count; idx1++)
                {
                    DisplayData _D1 = (DisplayData)RawDisplayList[idx1];
                    string _strDispName1 = _D1.displayInfos.DeviceName;

                    // Entries for the same monitor instance on the same display, such as two parts
                    // on one monitor, do not count as a mirror; only a different instance does.
                    string _strMoniDev1 = _D1.digimonInfos.monitorInst;

                    bool _bFind = false;
                    for (idx2 = 0; idx2 < RawDisplayList.Count; idx2++)
                    {
                        if (idx1 != idx2)
                        {
                            DisplayData _D2 = (DisplayData)RawDisplayList[idx2];
                            string _strDispName2 = _D2.displayInfos.DeviceName;
                            string _strMoniDev2 = _D2.digimonInfos.monitorInst;

                            // 同一モニタで
                            // 異なるモニタインスタンスの場合、ミラーあり。
                            if ((Misc.CompareStringToUpper(_strDispName1, _strDispName2)) && (!Misc.CompareStringToUpper(_strMoniDev1, _strMoniDev2)))
                            {
                                // ミラー発見
                                _bFind = true;
                                break;
                            }
                        }
                    }

                    // Once a mirror is found, the flag is applied to all entries of that display,
                    // including this one and ones not yet visited by the outer loop.
                    if (_bFind)
                    {
                        for (int idx3 = 0; idx3 < RawDisplayList.Count; idx3++)
                        {
                            DisplayData _D3 = (DisplayData)RawDisplayList[idx3];
                            string _strDispName3 = _D3.displayInfos.DeviceName;
                            // 対象のビデオカードを発見
                            if (Misc.CompareStringToUpper(_strDispName1, _strDispName3))
                            {
                                // ミラーありを入れ込む
                                ((DisplayData)RawDisplayList[idx3]).SetTypeMirr((int)DisplayData.conType.TYPE_MIRR);
                            }
                        }
                    }
                }
            }
            catch
            {
               // Swallows any exception; entries marked before the failure keep their flag.
               Trace.WriteLine("CATCH: Monitor Update Mirr info");
            }
        }

        void UPDATE_monitor_name_change(allMonitors allMoni)
        {
            Trace.WriteLine("TRACE: ------------------------------------------------");
            Trace.WriteLine("TRACE: Monitor Nmae Change");
            Trace.WriteLine("TRACE: ------------------------------------------------");
            try
            {
                for (int idxMoni = 0; idxMoni < allMoni.allMoniNum; idxMoni++)
                {
                    string _strDeviceID = allMoni.GetMonitorDeviceID(idxMoni);
                    for (int idxRaw = 0; idxRaw < RawDisplayList.Count; idxRaw++)
                    {
                        DisplayData _DispTmp = (DisplayData)RawDisplayList[idxRaw];
                        string _strTmp = _DispTmp.digimonInfos.monitorInst;
                        if (Misc.CompareStringToUpper(_strDeviceID, _strTmp))
                        {
                            ((DisplayData)RawDisplayList[idxRaw]).SetPhysicalMonitorDescription(allMoni.GetMonitorDeviceString(idxMoni));
                            ((DisplayData)RawDisplayList[idxRaw]).SetEDIDName(allMoni.GetMonitorDeviceString(idxMoni));
                            break;
                        }
                    }
                }
            }
            catch
            {
               Trace.WriteLine("CATCH: Monitor Nmae Change");
            }
        }


        /// <summary>
        /// Replaces each entry's touch count. An entry with a nonempty panel ID gets the number of
        /// entries with a nonempty panel ID and the same monitor instance, itself included; an
        /// entry without a panel ID gets 0. For example, two linked parts on one monitor each get
        /// 2.
        /// </summary>
        void UPDATE_link_count()
        {
            Trace.WriteLine("TRACE: ------------------------------------------------");
            Trace.WriteLine("TRACE: Monitor Update TP Count");
            Trace.WriteLine("TRACE: ------------------------------------------------");
            try
            {
                // The count of 1 set by the link passes is always overwritten here, so this pass
                // has to run after all link passes have finished.
                for (int idx1 = 0; idx1 < RawDisplayList.Count; idx1++)
                {
                    DisplayData _D1 = (DisplayData)RawDisplayList[idx1];
                    int _TpCount = 0;
                    // Both the outer entry and each counted entry must have a panel ID;
                    // placeholders from UPDATE_not_link never add to a count.
                    if (0 < _D1.getTpParID.Length)
                    {
                        for (int idx2 = 0; idx2 < RawDisplayList.Count; idx2++)
                        {
                            DisplayData _D2 = (DisplayData)RawDisplayList[idx2];
                            if ((0 < _D2.getTpParID.Length) && (Misc.CompareStringToUpper(_D1.getMoniInstanceID, _D2.getMoniInstanceID)))
                            {
                                _TpCount++;
                            }
                        }
                    }
                    // Logs the old and new counts so changes made by this pass can be traced.
                    Trace.WriteLine("TRACE: update TPCount [" + idx1.ToString() + "] monitor=" + _D1.getMoniInstanceID + " old=" + _D1.getTouchCount.ToString() + " new=" + _TpCount.ToString());
                    ((DisplayData)RawDisplayList[idx1]).SetTouchCount(_TpCount);
                }
            }
            catch
            {
               Trace.WriteLine("CATCH: Monitor Update TP Count");
            }
        }

        /// <summary>
        /// Writes one trace line per raw entry and changes no state; it runs before grouping, so
        /// the log shows raw-list order.
        /// </summary>
        void UPDATE_dump()
        {
            Trace.WriteLine("TRACE: ------------------------------------------------");
            Trace.WriteLine("TRACE: Monitor Entry Dump");
            Trace.WriteLine("TRACE: ------------------------------------------------");

            foreach (DisplayData _listElement in RawDisplayList)
            {
                Trace.WriteLine("TRACE: ENTRY idx=" + _listElement.getIndex.ToString()
                                                               + " type=" + _listElement.getInputType.ToString()
                                                               + " mID=" + _listElement.getMoniID.ToString().PadLeft(2, ' ')
                                                               + " mDisp=" + _listElement.MonitorDeviceName
                                                               + " mInst=" + _listElement.getMoniInstanceID
                                                               + " TP=" + _listElement.getTpParID);
            }
        }

        /// <summary>
        /// Folds the left edges of every raw entry into the seed and returns the smallest value;
        /// with an empty list, or no smaller edge, the seed itself comes back. For example, seed 0
        /// with lefts -1920 and 0 gives -1920.
        /// </summary>
        public int RectX_Min(int min)
        {
            int _rtnMin = min;
            foreach (DisplayData _listElement in RawDisplayList)
            {
                if (_listElement.displayRects.left < _rtnMin)
                {
                    _rtnMin = _listElement.displayRects.left;
                }
            }

            return _rtnMin;
        }

        /// <summary>
        /// Same fold over right edges, keeping the largest; the seed is returned when no right edge
        /// exceeds it.
        /// </summary>
        public int RectX_Max(int max)
        {
            int _rtnMax = max;
            foreach (DisplayData _listElement in RawDisplayList)
            {
                if (_listElement.displayRects.right > _rtnMax)
                {
                    _rtnMax = _listElement.displayRects.right;
                }
            }

            return _rtnMax;
        }

        /// <summary>
        /// Same fold over top edges, keeping the smallest value.
        /// </summary>
        public int RectY_Min(int min)
        {
            int _rtnMin = min;
            foreach (DisplayData _listElement in RawDisplayList)
            {
                if (_listElement.displayRects.top < _rtnMin)
                {
                    _rtnMin = _listElement.displayRects.top;
                }
            }

            return _rtnMin;
        }

        /// <summary>
        /// Same fold over bottom edges, keeping the largest value.
        /// </summary>
        public int RectY_Max(int max)
        {
            int _rtnMax = max;
            foreach (DisplayData _listElement in RawDisplayList)
            {
                if (_listElement.displayRects.bottom > _rtnMax)
                {
                    _rtnMax = _listElement.displayRects.bottom;
                }
            }

            return _rtnMax;
        }

        /// <summary>
        /// Reports groups in which keyed entries disagree on MonitorID. A group is checked only
        /// when its first entry has a nonempty key; each other keyed member is compared with that
        /// first entry's MoniID.
        /// </summary>
        System.Collections.ArrayList Duplicate()
        {
            System.Collections.ArrayList _duplicationList = new System.Collections.ArrayList();
            int _num = 0;

            Trace.WriteLine("TRACE: TPSettingData::Duplicate()");
            // This first loop only writes every grouped entry to the trace; the result is built by
            // the second loop.
            for (int _DispCount = 0; _DispCount < DisplayList.Count; _DispCount++)
            {
                System.Collections.ArrayList _displayList = (System.Collections.ArrayList)DisplayList[_DispCount];
                DisplayData _disp = (DisplayData)_displayList[0];

                for (int idxDdArr = 0; idxDdArr < _displayList.Count; idxDdArr++)
                {
                    DisplayData _displayData = (DisplayData)_displayList[idxDdArr];
                    Trace.WriteLine("TRACE:  [" + _DispCount.ToString() + "] " + idxDdArr.ToString() + "/" + _displayList.Count.ToString() + " mID=" + _displayData.getMoniID.ToString() + " mDev=" + _displayData.MonitorDeviceName + " key=" + _displayData.getKey);
                }
            }

            // The counter _num is increased only for groups whose head has a key, so the strings
            // returned are positions among keyed groups, not DisplayList indexes. For groups
            // [keyed, unkeyed, keyed with a mismatch] the result is ["1"], not ["2"].
            for (int _DispCount = 0; _DispCount < DisplayList.Count; _DispCount++)
            {
                bool _bFlag = false;
                System.Collections.ArrayList _displayList = (System.Collections.ArrayList)DisplayList[_DispCount];
                DisplayData _disp = (DisplayData)_displayList[0];
                // Group members without a key are left out of the comparison, so placeholders
                // never count as a mismatch.
                if (0 != _disp.getKey.Length)
                {
                    // MonitorIDが重複しているか
                    for (int idxDdArr = 0; idxDdArr < _displayList.Count; idxDdArr++)
                    {
                        DisplayData _displayData = (DisplayData)_displayList[idxDdArr];
                        if (0 != _displayData.getKey.Length)
                        {
                            // Any one differing MoniID sets the flag; the group is then reported
                            // once, however many members differ.
                            if (_disp.getMoniID != _displayData.getMoniID)
                            {
                                _bFlag = true;
                                Trace.WriteLine("TRACE: TPSettingData::Duplicate() " + _DispCount.ToString() + "," + idxDdArr.ToString());
                            }
                        }
                    }

                    if (_bFlag)
                    {
                        _duplicationList.Add(_num.ToString());
                    }

                    _num++;
                }
            }

            Trace.WriteLine("TRACE: TPSettingData::Duplicate() = " + _duplicationList.Count.ToString());
            return _duplicationList;
        }

        /// <summary>
        /// Picks the unmanaged counting call by platform. On Win32NT version 5.1 (Windows XP), the
        /// mirror count is used. Otherwise, the XDDM count is used when the driver type is XDDM,
        /// and the mirror count in all other cases.
        /// </summary>
        void getMonitorNumber(out int _numMonitor)
        {
            // モニタ数の取得
            _numMonitor = 0;

            try
            {
                OperatingSystem _osInfo = System.Environment.OSVersion;

                // XP x86
                if ((PlatformID.Win32NT == _osInfo.Platform) && (5 == _osInfo.Version.Major) && (1 == _osInfo.Version.Minor))
                {
                    _numMonitor = UnmanagedControler.exGetMonitorNumOfMirror();
                }
                else
                {
                    if (UnmanagedControler.exGetMonitorDriverType() == UnmanagedControler.emMultiMonitorMethodWITHoutAPI.emMMM_XDDM)
                    {
                        _numMonitor = UnmanagedControler.exGetMonitorNumOfXDDM();
                    }
                    else
                    {
                        _numMonitor = UnmanagedControler.exGetMonitorNumOfMirror();
                    }
                }
            }
            catch
            {
               Trace.WriteLine("CATCH: MonitorSettingForm::getMonitorNumber");
               // If any unmanaged call throws, the count becomes 0, so UPDATE then creates no
               // monitor entries and only the one extra array slot exists.
               _numMonitor = 0;
            }
        }

        /// <summary>
        /// True when Duplicate reports at least one keyed group with mismatched MonitorIDs; it
        /// rebuilds that list on every call.
        /// </summary>
        public bool chkDuplicate()
        {
            System.Collections.ArrayList _dupList = Duplicate();

            if (0 >= _dupList.Count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the display device name of the first entry of each group, in group order. With
        /// no groups, the array still has one element, set to an empty string, so callers always
        /// get at least one item.
        /// </summary>
        public string[] MakeDisplayList()
        {
            string[] _listText = new string[0 < Count ? Count : 1];
            // Needed only for the Count 0 case; with groups, the loop overwrites index 0.
            _listText[0] = "";
            for (int _Num = 0; _Num < Count; _Num++)
            {
                UnmanagedControler.DISPLAY_DEVICE _dispInfo = displayInfos(_Num, 0);
                _listText[_Num] = _dispInfo.DeviceName;
                Trace.WriteLine("TRACE: MakeDisplayList() displayList[" + _Num.ToString() + "] DeviceName=[" + _listText[_Num] + "]");
            }

            return _listText;
        }

        /// <summary>
        /// Same shape as MakeDisplayList but reads the monitor symbol from each group's first
        /// entry; with no groups it returns a single empty string.
        /// </summary>
        public string[] MakeMonitorList()
        {
            string[] _listText = new string[0 < Count ? Count : 1];
            _listText[0] = "";
            for (int _Num = 0; _Num < Count; _Num++)
            {
                UnmanagedControler.DIGIMON_INFO _digimonInfo = digimonInfos(_Num, 0);
                _listText[_Num] = _digimonInfo.monitorSymbol;
                Trace.WriteLine("TRACE: MakeMonitorList() monitorList[" + _Num.ToString() + "] monitorSymbol=[" + _listText[_Num] + "]");
            }

            return _listText;
        }

    }
}
