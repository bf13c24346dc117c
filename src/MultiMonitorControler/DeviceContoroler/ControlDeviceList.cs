/*
 * Counts registry subkeys through an unmanaged helper. Both private methods load the single shared
 * REG_ACCESS field with a key path and a zeroed result, then pass it by reference to the native
 * call. Each returns whatever result the call leaves behind, and because the struct is one field,
 * each call overwrites the previous call's values.
 */
using MultiMonitorControler.Unmanaged;

namespace MultiMonitorControler.DeviceContoroler
{
    /// <summary>
    /// デバイスリストの操作
    /// </summary>
    class ControlDeviceList
    {
        #region 変数

        /// <summary>
        /// レジストリアクセス用の構造体
        /// </summary>
        private UnmanagedControler.REG_ACCESS ra;
        #endregion

        #region プロパティ

        /// <summary>
        /// 追加位置を表すインデックス
        /// </summary>
        private int NewNo
        {
            get;
            set;
        }

        /// <summary>
        /// 処理結果
        /// </summary>
        public int Result
        {
            get;
            set;
        }
        /// <summary>
        /// 現在の個数
        /// </summary>
        public int Number
        {
            get;
            set;
        }
        /// <summary>
        /// ルートのパス
        /// </summary>
        public string RootPath
        {
            get;
            set;
        }
        /// <summary>
        /// デバイスパス表示（単体）
        /// </summary>
        public string DevPath
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// デバイスの数を取得するメソッド
        /// </summary>
        /// <param name="regPath">デバイスのパス</param>
        /// <returns>取得結果</returns>
        private int GetEnumCount(string regPath)
        {
            ra.key = regPath;
            // Zeroing result first keeps a previous query's number from coming back if the native
            // side leaves the field untouched.
            ra.result = 0;
            UnmanagedControler.exGetRegSubKeyNum(ref ra);

            return ra.result;
        }

        /// <summary>
        /// 登録可能なデバイスの数を取得するメソッド
        /// </summary>
        /// <param name="regPath"></param>
        /// <returns></returns>
        private int GetEnumMax(string regPath)
        {
            ra.key = regPath;
            ra.result = 0;
            UnmanagedControler.exGetRegSubKeyMax(ref ra);

            return ra.result;
        }

        public ControlDeviceList(string rootPath, string devPath)
        {
        }
    }
}
