/*
 * Keeps track of which configuration file is recorded in the driver registry for one device
 * instance, and lists the candidate files found in the application's file folder. The constructor
 * reads the recorded name from the registry first. It then builds the name list from FileList and
 * puts the recorded name in front when the lookup returns -1. ToComboBox shows that list. Entry
 * and Clean write or blank the registry value, then pass the file and device path to
 * RegFileSetting.
 */
using MultiMonitorControler.AppInformation;
using MultiMonitorControler.RegstryAccess;
using MultiMonitorControler.FileControler;
using MultiMonitorControler.FileInfomation;
using System.Collections;
using System.Windows.Forms;

namespace MultiMonitorControler
{
    class RegisterConfigFile
    {
        #region インスタンス変数
        FileList _FileList;
        string _deviceInstancePath;
        /// <summary>
        /// Index into _FileNames of the recorded file, fixed by the constructor.
        /// </summary>
        int _nowSelect;
        ArrayList _FileNames;
        #endregion

        #region プロパティ
        public int Count
        {
            get
            {
                return _FileNames.Count;
            }
            set
            {
            }
        }
        public string DeviceInstancePath
        {
            get
            {
                return _deviceInstancePath;
            }
            set
            {
                _deviceInstancePath = value;
            }
        }
        public int Selected
        {
            get
            {
                return _nowSelect;
            }
            set
            {
            }
        }
        public string FileName(int value)
        {
            return (string)_FileNames[value];
        }
        public string RegisterFileName
        {
            get
            {
                return GetRegisterName();
            }
            set
            {
                SetRegisterName(value);
            }
        }
        #endregion

        #region コンストラクタ
        public RegisterConfigFile(string deviceInstancePath)
        {
            _deviceInstancePath = deviceInstancePath;
            // Must follow the assignment above, because this property opens the registry at
            // _deviceInstancePath.
            string nowSelect = RegisterFileName;
            AppInfo appInfo = new AppInfo();

            _FileList = new FileList(appInfo.getMfdPath, Properties.Settings.Default.RegExt);
            // Needs _FileList built on the line before, since duplication searches it.
            _nowSelect = duplication(nowSelect);

            _FileNames = new ArrayList();
            // For example, if the recorded name a is not found among b and c, the list becomes a,
            // b, c and a is selected at 0; if it is found, the list keeps FileList's order and the
            // indices match.
            if (_nowSelect == -1)
            {
                _FileNames.Add(nowSelect);
                _nowSelect = 0;
            }
            for (int i = 0; i < _FileList.getNumber(); i++)
            {
                _FileNames.Add(_FileList.getFileName(i));
            }
        }
        #endregion

        #region メソッド
        int duplication(string NowSelect)
        {
            // An empty recorded name means nothing is registered, so the first entry is selected
            // without a lookup.
            if (NowSelect == "")
                return 0;

            return _FileList.getFileNameToIndex(NowSelect);
        }
        public void ToComboBox(ComboBox target)
        {
            // With an empty list the method returns before enabling the control, which keeps its
            // previous enabled state.
            if (Count == 0)
            {
                return;
            }
            else
            {
                string[] names = new string[Count];
                for (int c = 0; c < Count; c++)
                {
                    names[c] = FileName(c);
                }

                target.DataSource = names;
                target.SelectedIndex = Selected;
            }

            target.Enabled = true;
        }

        public bool SetRegisterName(string Name)
        {
            DriverRegAccess regAccess = new DriverRegAccess(_deviceInstancePath);
            regAccess.RegFileEntry = Name;

            // Reads the value back so a write the registry did not keep gives false.
            if (regAccess.RegFileEntry != Name)
            {
                return false;
            }

            return true;
        }

        public string GetRegisterName()
        {
            DriverRegAccess regAccess = new DriverRegAccess(_deviceInstancePath);

            return regAccess.RegFileEntry;
        }

        public bool Clean()
        {
            AppInfo appInfo = new AppInfo();
            // The name is captured before the registry value is blanked, and the blanking happens
            // even if the file check below fails.
            string recordedFile = RegisterFileName;
            RegisterFileName = "";
            FileIO check = new FileIO(appInfo.getMfdPath + "\\" + recordedFile);
            // A recorded file missing from the folder gives false and skips RegFileSetting.
            if (check.getExists == false)
            {
                return false;
            }
            RegFileSetting regFileSetting = new RegFileSetting(appInfo.getMfdPath, appInfo.getRegPath);
            return regFileSetting.Clear(recordedFile, this._deviceInstancePath);
        }

        public bool Entry(int index)
        {
            AppInfo appInfo = new AppInfo();

            DriverRegAccess regAccess = new DriverRegAccess(_deviceInstancePath);
            RegisterFileName = FileName(index);
            // The setter discards SetRegisterName's result, so the registry is read again here to
            // confirm the write before the file is applied.
            if (RegisterFileName != FileName(index))
            {
                return false;
            }
            RegFileSetting regFileSetting = new RegFileSetting(appInfo.getMfdPath, appInfo.getRegPath);

            return regFileSetting.Entry(FileName(index), this._deviceInstancePath);
        }
        #endregion
    }
}
