using System;

namespace MultiMonitorControler.DriverInstall
{
    /// <summary>
    ///ドライバインストール パラメータ管理クラス
    /// </summary>
    class InstallParam :
        System.ICloneable
    {
        /// <summary>
        /// リストボックス格納位置
        /// </summary>
        public int Selected
        {
            // -1 means no list row is selected.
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

        public Boolean TypeCom
        {
            get;
            set;
        }

        /// <summary>
        /// Zero when not set from the list.
        /// </summary>
        public int NewMoniID { get; set; }

        /// <summary>
        /// Starts empty; InstallMain sets it to the instance whose children it waits for.
        /// </summary>
        public String waitInst
        {
            get;
            set;
        }

        /// <summary>
        /// Only the mouse driver install sets this true.
        /// </summary>
        public Boolean TargetSingle
        {
            get;
            set;
        }

        /// <summary>
        /// Sets every field to a defined default so callers can skip fields when nothing is
        /// selected.
        /// </summary>
        public InstallParam()
        {
            this.Selected = -1;
            this.TypeInstall = false;
            this.DeviceStarted = false;
            this.InfName = "";
            this.InstId = "";
            this.TypeCom = false;
            this.NewMoniID = 0;
            this.waitInst = "";

            this.TargetSingle = false;
        }
        /// <summary>
        /// クローン生成
        /// </summary>
        public Object Clone()
        {
            // Shallow copy; all fields are values or immutable strings, so the copy is
            // independent.
            return MemberwiseClone();
        }
    }
}
