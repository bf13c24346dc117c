using System;

namespace MultiMonitorControler.DriverUninstall
{
    /// <summary>
    /// ドライバアンインストール パラメータ管理クラス
    /// </summary>
    class UninstallParam :
        System.ICloneable
    {
        /// <summary>
        /// リストボックス格納位置
        /// </summary>
        public int Selected
        {
            get;
            set;
        }

        /// <summary>
        /// USB or SERIAL
        /// </summary>
        public Boolean TypeInstall
        {
            get;
            set;
        }

        /// <summary>
        /// 状態取得
        /// </summary>
        public Boolean DeviceStarted
        {
            get;
            set;
        }

        /// <summary>
        /// INF選択
        /// </summary>
        public String InfName
        {
            get;
            set;
        }

        /// <summary>
        /// Inst Id
        /// </summary>
        public String InstId
        {
            get;
            set;
        }

        /// <summary>
        /// パレントId
        /// </summary>
        public String ParId
        {
            get;
            set;
        }

        public Boolean TypeCom
        {
            get;
            set;
        }

        public String waitInst
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike InstallParam, fields are not initialized here: Selected is 0 and the strings null
        /// until set.
        /// </summary>
        public UninstallParam()
        {

        }
        /// <summary>
        /// クローン生成
        /// </summary>
        public Object Clone()
        {
            // Shallow copy; the fields are values or immutable strings.
            return MemberwiseClone();
        }
    }
}
