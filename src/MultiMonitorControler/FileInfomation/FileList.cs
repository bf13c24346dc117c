/*
 * Collects the names of the files in one directory whose extension matches a given one and gives
 * access to them by position. The constructor does all the scanning, and later calls only read the
 * stored list.
 */
using System;

using System.Collections;
using System.IO;

namespace MultiMonitorControler.FileInfomation
{
    /// <summary>
    /// ファイルリスト取得クラス
    /// </summary>
    class FileList
    {
        /// <summary>
        /// ファイル情報群
        /// </summary>
        ArrayList fiArr;

        /// <summary>
        /// ファイルリスト作成.
        /// </summary>
        /// <param name="path">ファイルが存在するパス</param>
        /// <param name="ext">拡張子(*.の「*」は不要）</param>
        public FileList(String path, String ext)
        {
            // The list is created before the existence check, so a missing directory leaves an
            // empty list and getNumber returns 0.
            fiArr = new ArrayList();
            DirectoryInfo dir = new DirectoryInfo(path);

            // 存在チェック
            if (dir.Exists == false)
            {
                return;
            }

            // ファイル群を取得
            FileInfo[] fiDir = dir.GetFiles();

            // リストを取得
            int count = 0;
            // Extension includes its leading dot, so ext is passed without it, for example "inf",
            // which becomes ".inf".
            String fCmpra = "." + ext;
            foreach (FileInfo fInfo in fiDir)
            {
                if (Misc.CompareStringToUpper(fCmpra, fInfo.Extension))
                {
                    // Stored indexes count from 1 in match order, so the third matching file keeps
                    // index 3 while sitting at list position 2.
                    count++;
                    fiArr.Add(new FileArrInfo(count, fInfo.Name));
                }
            }
        }

        /// <summary>
        /// 情報数を返す.
        /// </summary>
        /// <returns>情報数</returns>
        public int getNumber()
        {
            return (fiArr.Count);
        }
        /// <summary>
        /// インデックス取得
        /// </summary>
        /// <returns>インデックス</returns>
        public int getIndex(int index)
        {
            return ( ((FileArrInfo)fiArr[index]).getIndex );
        }
        /// <summary>
        /// ファイル名取得
        /// </summary>
        /// <returns>ファイル名</returns>
        public String getFileName(int index)
        {
            return ( ((FileArrInfo)fiArr[index]).getFileName );
        }
        /// <summary>
        /// ファイル名指定でインデックス取得
        /// </summary>
        /// <returns>インデックス</returns>
        public int getFileNameToIndex(String target)
        {
            // Returns the list position counted from 0, not the stored index, or -1 when no name
            // matches.
            int retc = -1;
            for (int ix = 0; ix < getNumber(); ix++)
            {
                if (Misc.CompareStringToUpper(target, getFileName(ix)))
                {
                    retc = ix;
                    break;
                }
            }
            return (retc);
        }
    }
}
