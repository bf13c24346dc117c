using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace MultiMonitorControler.ProcessControler
{
    /// <summary>
    /// 本アプリケーションの複数起動を防止、
    /// 複数起動の場合に既に起動中のプロセスを表示してくれるクラス。
    /// </summary>
    public class OtherProcess
    {
        /// <summary>
        /// 通常の大きさで表示する定数
        /// </summary>
        private const int SW_RESTORE = 9;

        /// <summary>
        /// ウィンドウをフォアグラウンドにする
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// ウィンドウの表示状態を変更する
        /// </summary>
        /// <param name="hWnd">表示状態を変更するウィンドウのウィンドウハンドル</param>
        /// <param name="nCmdShow">表示状態。表示状態は、SW_HIDE、SW_NORMAL、SW_SHOWMINIMIZE等。</param>
        /// <returns>関数が成功した時はtrueを、失敗した時はfalseを返す。</returns>
        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// ウィンドウが最小化されているかどうかを調べ、
        /// 最小化時「true」を返す
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        /// <summary>
        /// 他のプロセス情報を格納
        /// </summary>
        private Process prevProcess;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OtherProcess()
        {
            // 他のプロセス情報（あるいはnull）を保存
            prevProcess = OtherProcess.GetPreviousProcess();
        }

        /// <summary>
        /// 他のプロセスのチェックを取得
        /// </summary>
        public Boolean getOtherProcess()
        {
            // prevProcess is found once in the constructor, so this does not see instances started
            // later.
            if (prevProcess == null)
            {
                // 「無し」状態
                return (false);
            }
            // 「有り」状態
            return (true);
        }

        /// <summary>
        /// 他のプロセスのチェーンジプロセス
        /// </summary>
        public void ChangePrevProcess()
        {
            if (prevProcess != null)
            {
                // Does nothing when no other instance was found.
                WakeupWindow(prevProcess.MainWindowHandle);
            }
        }

        /// <summary>
        /// ウィンドウを最小化から戻し、最前面にもってくる
        /// </summary>
        /// <param name="hWnd">最前面にもってくるウィンドウのハンドル</param>
        private static void WakeupWindow(IntPtr hWnd)
        {
            // Restores a minimized window first, since bringing it forward does not un-minimize
            // it.
            if (IsIconic(hWnd))
            {
                // 元の大きさに戻す
                ShowWindowAsync(hWnd, SW_RESTORE);
            }

            // アクティブ化してフォアグラウンドウィンドウに表示する
            SetForegroundWindow(hWnd);
        }

        /// <summary>
        /// 同じ名前で、自分以外に起動中のプロセスが有るか調べる
        /// </summary>
        /// <returns>起動中のプロセス。無い場合はnull</returns>
        private static Process GetPreviousProcess()
        {
            Process currentProcess = Process.GetCurrentProcess();
            
            // 同じ名前のプロセスデータ(Processクラスの配列)を格納する
            // The name comes from the main module: under Mono only this process reports its
            // program's name, and the other instances go by the name of the mono-sgen host.
            Process[] processes = Process.GetProcessesByName(System.IO.Path.GetFileNameWithoutExtension(currentProcess.MainModule.FileName));

            // Instances are matched by executable file name as well as process name, compared
            // case-insensitively.
            FileControler.FileIO fIo = new FileControler.FileIO(ProgramFile(currentProcess));

            foreach (Process process in processes)
            {
                // Skips this process, which GetProcessesByName also returns.
                if (process.Id != currentProcess.Id)
                {
                    // MainModule can throw for a process this one cannot open.
                    FileControler.FileIO fIo2 = new FileControler.FileIO(ProgramFile(process));
                    if (Misc.CompareStringToUpper(fIo.getName, fIo2.getName))
                    {
                        // 見つかった
                        return process;
                    }
                }
            }
            // 見つからなかった
            return null;
        }

        /// <summary>
        /// The program file a process runs: its main module, or under Mono, where every program's
        /// main module is the mono-sgen host, the first .exe on its command line. A Mono process
        /// on another X display, which is another desktop session, or one that has gone gives "".
        /// </summary>
        private static string ProgramFile(Process process)
        {
            if (null == Type.GetType("Mono.Runtime"))
            {
                return process.MainModule.FileName;
            }
            try
            {
                string proc = "/proc/" + process.Id + "/";
                if (0 <= Array.IndexOf(System.IO.File.ReadAllText(proc + "environ").Split('\0'), "DISPLAY=" + Environment.GetEnvironmentVariable("DISPLAY")))
                {
                    foreach (string arg in System.IO.File.ReadAllText(proc + "cmdline").Split('\0'))
                    {
                        if (arg.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                        {
                            return arg;
                        }
                    }
                }
            }
            catch
            {
            }
            return "";
        }
    }
}
