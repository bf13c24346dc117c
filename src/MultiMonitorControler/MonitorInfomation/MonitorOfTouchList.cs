/*
 * Builds the list of monitors that have a registered touch panel. The constructor reads the OS
 * monitor count and makes a MonitorInfo per OS monitor. For each DevService entry it then resolves
 * a monitor instance and a touch instance, either from the raw-input registry entries or from
 * exGetDigimonLink, and keeps the entry only if the monitor instance matches an OS monitor.
 * Finally it counts, for each kept entry, how many kept entries share its monitor. All other
 * methods read the finished list by position.
 */
using System;
using System.Collections;

namespace MultiMonitorControler.MonitorInfomation
{
    class MonitorOfTouchList
    {
        /// <summary>
        /// One MonitorInfo per matched DevService entry, in dsaArr order; a monitor can appear more
        /// than once when several touch panels map to it. Never null after the constructor, but
        /// possibly empty.
        /// </summary>
        private ArrayList motiArr;

        public MonitorOfTouchList(int dsaNum, DevServiceInfomation.DevServiceInfo[] dsaArr)
        {
            System.Diagnostics.Trace.WriteLine("TRACE: >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            System.Diagnostics.Trace.WriteLine("TRACE: MonitorOfTouchList() in");

            // 結果
            int winMoniNum = 0;
            motiArr = new ArrayList();

            // DevService無効
            if (0 == dsaNum)
            {
                // No DevService entries leaves an empty list, so getNumber returns 0.
                return;
            }

            // defaultサイズチェック
            int driverType = 0;
            // WinOS情報取得
            int WinMajorVer = 0;
            int WinMinorVer = 0;
            // Only Win32NT fills the version; on other platforms both numbers stay 0 and the
            // driver-type branch below is used.
            System.OperatingSystem os = System.Environment.OSVersion;
            if (os.Platform == System.PlatformID.Win32NT)
            {
                WinMajorVer = os.Version.Major;
                WinMinorVer = os.Version.Minor;
            }

            // WinXP
            if ((5 == WinMajorVer) && (1 == WinMinorVer))
            {
                // Version 5.1 takes the mirror count without asking for the driver type.
                winMoniNum = Unmanaged.UnmanagedControler.exGetMonitorNumOfMirror();
            }
            // WinVista/Win7以上
            else
            {
                // Only the XDDM driver type uses the XDDM count; every other type uses the mirror
                // count.
                driverType = Unmanaged.UnmanagedControler.exGetMonitorDriverType();
                // XDDMドライバ
                if (Unmanaged.UnmanagedControler.emMultiMonitorMethodWITHoutAPI.emMMM_XDDM == driverType)
                {
                    winMoniNum = Unmanaged.UnmanagedControler.exGetMonitorNumOfXDDM();
                }
                // WDDMドライバ
                else
                {
                    winMoniNum = Unmanaged.UnmanagedControler.exGetMonitorNumOfMirror();
                }
            }

            // WinSys情報 非 存在
            if (0 == winMoniNum)
            {
                // With no OS monitors nothing can match, so the list stays empty.
                return;
            }

            // 基本モニター情報設定
            ArrayList motiBaseArr = new ArrayList();
            bool isWDDMHw = true;
            // Monitors are numbered from 1, so motiBaseArr[j] is monitor index j + 1.
            for (int i = 0; i < winMoniNum; i++)
            {
                System.Diagnostics.Trace.WriteLine("TRACE: MonitorOfTouchList MonitorInfo() call");
                motiBaseArr.Add(new MonitorInfo(i + 1));
                isWDDMHw = (0 == ((MonitorInfo)(motiBaseArr[i])).getDMI.typeWDDM) ? false : isWDDMHw;
            }

            // モニター情報
            MonitorInfo moniInf;

            // DIGIMON関連のレジストリ情報リンク情報
            Unmanaged.UnmanagedControler.DIGIMON_LINK digi = new Unmanaged.UnmanagedControler.DIGIMON_LINK();

            // Rawinput用
            int[]  chkRegKeyargs;
            RegstryAccess.DriverRegAccessParts reg;
            int partsType;
            Calibration.DriverCommunication.TouchDevice touchDevice;

            // リストから登録情報を取得
            for (int i = 0; i < dsaNum; i++)
            {
                // Entries with an empty key are skipped entirely.
                if (0 < dsaArr[i].getKey.Length)
                {
                    // Keys hold '#' where the instance path has backslashes, so they are turned
                    // back into a path before the registry lookup.
                    digi.parInst = dsaArr[i].getKey.Replace("#", @"\");
                    // digi is reused for every entry, so monitorInst is reset here before it is
                    // filled again.
                    digi.monitorInst = "";

                    chkRegKeyargs = new int[] 
                    {
                        (int)RegstryAccess.DriverRegAccessParts.Key_TypeEnum.MonitorEntry,
                        (int)RegstryAccess.DriverRegAccessParts.Key_TypeEnum.TouchEntry
                     };

                    // 親parのタイプを調べる
                    reg = new RegstryAccess.DriverRegAccessParts(digi.parInst, "");
                    // Asks which of the two entry types the parent key is; only TouchEntry takes
                    // the raw-input path.
                    partsType = reg.FindPartsType(chkRegKeyargs);

                    // RawInputモードのRegKeyを取得する
                    if ((int)RegstryAccess.DriverRegAccessParts.Key_TypeEnum.TouchEntry == partsType)
                    {
                        // MonitorInst
                        digi.monitorInst = reg.SymbolToInst(reg.MonitorSymbolEntry);

                        // TouchInst
                        touchDevice = new Calibration.DriverCommunication.TouchDevice(digi.parInst, true);
                        // Both instances come from symbolic names converted by SymbolToInst; the
                        // touch one comes from the raw-input device symbol of a TouchDevice opened
                        // for the parent.
                        digi.touchInst = reg.SymbolToInst(touchDevice.rawInputDeviceSymbol);

                        // MonitorInstとTouchInstの必須条件は満たしているか？
                        if ((0 >= digi.monitorInst.Length) || (0 >= digi.touchInst.Length)) // 必須条件[モニターID]と[タッチID]
                        {
                            System.Diagnostics.Trace.WriteLine("TRACE: MonitorOfTouchList() not mouse mapping");
                            // If either instance is empty, both are cleared, so the monitor match
                            // below is skipped and the entry is dropped.
                            digi.monitorInst = "";
                            digi.touchInst = "";
                        }
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine("TRACE: MonitorOfTouchList() exGetDigimonLink() call");
                        // Passed by ref; the call fills the monitor and touch instances for
                        // parInst.
                        Unmanaged.UnmanagedControler.exGetDigimonLink(ref digi);

                        // MonitorInstとTouchInstの必須条件は満たしているか？
                        if ((0 >= digi.monitorInst.Length) || (0 >= digi.touchInst.Length)) // 必須条件[モニターID]と[タッチID]
                        {
                            System.Diagnostics.Trace.WriteLine("TRACE: MonitorOfTouchList() not touch mapping");
                            digi.monitorInst = "";
                            digi.touchInst = "";
                        }
                    }

                    // レジストリ情報からモニターIDを割り出す
                    if (digi.monitorInst.Length != 0)
                    {
                        // The first OS monitor whose instance ID matches by
                        // Misc.CompareStringToUpper wins, and j + 1 is its monitor index. An entry
                        // with no match is not added.
                        for (int j = 0; j < winMoniNum; j++)
                        {
                            moniInf = (MonitorInfo)(motiBaseArr[j]);
                            if (Misc.CompareStringToUpper(digi.monitorInst, moniInf.getMoniInstanceID))
                            {
                                motiArr.Add(new MonitorInfo(j + 1, partsType, digi.touchInst, dsaArr[i]));
                                break;
                            }
                        }
                    }
                }
            }

            // タッチパネル数を算出する
            for (int i = 0; i < motiArr.Count; i++)
            {
                // モニターの基本情報取得
                moniInf = (MonitorInfo)(motiArr[i]);
                // 差分判定用タッチパネル登録数
                int TpParDiffCnt = 0;
                // TpParIDが"空"値であればタッチパネル数算出の必要無し(処理片方を省略する)
                if (0 < moniInf.getTpParID.Length)
                {
                    // For an entry with a TP parent ID, counts the kept entries that also have one
                    // and sit on the same monitor, itself included; entries without one get 0.
                    // E.g. two touch panels on monitor A and one on B give counts 2, 2 and 1.
                    for (int j = 0; j < motiArr.Count; j++)
                    {
                        MonitorInfo srchInf = (MonitorInfo)(motiArr[j]);

                        if (0 < srchInf.getTpParID.Length)
                        {
                            // MonitorInstが同一ならばカウントアップする。
                            if (Misc.CompareStringToUpper(moniInf.getMoniInstanceID, srchInf.getMoniInstanceID))
                            {
                                TpParDiffCnt++;
                            }
                        }
                    }
                }
                // タッチパネル数設定
                System.Diagnostics.Trace.WriteLine("TRACE: update TPCount [" + i + "] monitor=" + moniInf.getMoniInstanceID +
                    " old=" + moniInf.getTouchCount + " new=" + TpParDiffCnt);
                ((MonitorInfo)(motiArr[i])).setTouchCount = TpParDiffCnt;
            }
            System.Diagnostics.Trace.WriteLine("TRACE: MonitorOfTouchList() out");
        }

        // 取得モニター数
        public int getNumber()
        {
            return (motiArr.Count);
        }

        // Getter群
        public int getIndex(int index)
        {
            // Each getter indexes the list directly, so index must run from 0 to getNumber() - 1;
            // otherwise ArrayList throws ArgumentOutOfRangeException.
            return (((MonitorInfo)(motiArr[index])).getIndex);
        }
        public string getDeviceName(int index)
        {
            return (((MonitorInfo)(motiArr[index])).getDeviceName);
        }
        public int getDisplayOrientation(int index)
        {
            return (((MonitorInfo)(motiArr[index])).getDisplayOrientation);
        }
        public MonitorState getMonitorState(int index)
        {
            // Wraps the entry's state flags in a new MonitorState on each call.
            return (new MonitorState(((MonitorInfo)(motiArr[index])).getStateFlags));
        }
        public string getPhysicalName(int index)
        {
            return (((MonitorInfo)(motiArr[index])).getPhysicalName);
        }
        public string getTpRegFile(int index)
        {
            return (((MonitorInfo)(motiArr[index])).getTpRegFile);
        }
        public int getMoniID(int index)
        {
            return (((MonitorInfo)(motiArr[index])).getMonitorID);
        }
        public string getEdidName(int index)
        {
            return (((MonitorInfo)(motiArr[index])).getEdidName);
        }
        public string getTpParID(int index)
        {
            return (((MonitorInfo)(motiArr[index])).getTpParID);
        }
        public bool getRegEntryChk(int index)
        {
            return (((MonitorInfo)(motiArr[index])).getRegEntryChk);
        }
        public int getTpCount(int index)
        {
            return (((MonitorInfo)(motiArr[index])).getTouchCount);
        }

        // インスタンスIDより添字を算出
        public int getTpInstToIndex(string target)
        {
            // Returns the first position whose TP parent ID matches target, or -1 when none does
            // or the list is empty.
            int retIndex = -1;
            for (int i = 0; i < this.getNumber(); i++)
            {
                // '#' is mapped to '\' on both sides, so a key in either form matches, e.g. "A#B"
                // equals "A\B".
                string targetInst = target.Replace('#', '\\');
                string listedInst = getTpParID(i).Replace('#', '\\');

                if ((Misc.CompareStringToUpper(targetInst, listedInst)))
                {
                    retIndex = i;
                    break;
                }
            }
            return (retIndex);
        }

        // つなげた物理モニター情報をＩＤで添字取得
        public int getRegFileToIndex(string target)
        {
            // The same first-match search on the registry file name, without any '#' mapping;
            // returns -1 when not found.
            int retIndex = -1;
            for (int i = 0; i < this.getNumber(); i++)
            {
                if ((Misc.CompareStringToUpper(target, this.getTpRegFile(i))))
                {
                    retIndex = i;
                    break;
                }
            }
            return (retIndex);
        }
        public string getInfoString(int index)
        {
            return (((MonitorInfo)(motiArr[index])).ToString());
        }
    }
}
