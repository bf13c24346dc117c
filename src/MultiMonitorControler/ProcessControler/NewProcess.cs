/*
 * Starts an external program, either directly or through a generated batch file, and records how a
 * direct start failed. The constructor uses batch mode only when BatchFile, DeleteFile and
 * DeleteFileOrg are all non-null; otherwise it runs the program directly. A direct start waits up
 * to 10 seconds for a hidden process, and Win32 error codes are sorted into the three getError
 * flags. Batch mode writes a batch that runs the command and then deletes a file, starts it, and
 * polls until the file at DeleteFileOrg is gone or about 10 seconds pass. All work happens in the
 * constructor, so the flags are final once it returns.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using MultiMonitorControler.FileControler;


namespace MultiMonitorControler.ProcessControler
{
    public class NewProcess
    {
        /// <summary>
        /// 指定されたファイルが見つからない場合のWin32エラーコード
        /// </summary>
        private const int ERROR_FILE_NOT_FOUND = 2;
        /// <summary>
        /// ファイルにアクセスできない場合のWin32エラーコード
        /// </summary>
        private const int ERROR_ACCESS_DENIED = 5;

        private bool bErrorAccessDenied { get; set; }
        private bool bErrorFileNotFound { get; set; }
        private bool bErrorOther { get; set; }

        public bool getErrorAccessDenied { get { return bErrorAccessDenied; } }
        public bool getErrorFileNotFound { get { return bErrorFileNotFound; } }
        public bool getErrorOther { get { return bErrorOther; } }

        public NewProcess(string FileName, string Arguments)
            : this(FileName, Arguments, false, null, null, null)
        {
        }

        public NewProcess(string FileName, string Arguments, bool Hidden, string BatchFile, string DeleteFile, string DeleteFileOrg)
        {
            // The flags are cleared first. At most one of them is set, and only by a direct start.
            bErrorAccessDenied = false;
            bErrorFileNotFound = false;
            bErrorOther = false;

            if (BatchFile != null &&
                DeleteFile != null &&
                DeleteFileOrg != null
                )
            {
                // バッチファイルによる実行
                NewProcessMakeBat(FileName, Arguments, Hidden, BatchFile, DeleteFile, DeleteFileOrg);
                return;
            }

            // 通常実行
            NewProcessNormal(FileName, Arguments, Hidden);
        }

        private void NewProcessNormal(string FileName, string Arguments, bool Hidden)
        {
            // 起動
            try
            {
                ProcessStartInfo Psi = new ProcessStartInfo();
                // A name in quotes never starts on Mono; Windows starts it the same without them.
                Psi.FileName = FileName.Trim('"');
                // A null argument string becomes an empty one.
                Psi.Arguments = (Arguments != null) ? (Arguments) : ("");
                if (Hidden == true)
                {
                    // コンソールウインドウ非表示
                    Psi.UseShellExecute = false;
                    Psi.CreateNoWindow = true;
                    Psi.WindowStyle = ProcessWindowStyle.Hidden;
                }

                Trace.WriteLine("TRACE: Process.Start()");
                Process process = Process.Start(Psi);

                // 非表示起動時は終了を待つ
                if (Hidden == true && process.HasExited == false)
                {
                    try
                    {
                        Trace.WriteLine("TRACE: Process.WaitForExit() start");

                        // After the 10000 ms timeout the process keeps running; the method only
                        // stops waiting for it.
                        process.WaitForExit(10000); // タイムアウト10sec
                        Trace.WriteLine("TRACE: Process.WaitForExit() finish");
                    }
                    catch (System.ComponentModel.Win32Exception e1)
                    {
                        Trace.WriteLine("CATCH: Process WaitForExit Win32" + e1.NativeErrorCode.ToString());
                    }
                    catch
                    {
                        Trace.WriteLine("CATCH: Process WaitForExit Other");
                    }
                    finally
                    {
                        Trace.WriteLine("TRACE: Process finish");

                    }
                }
                // Dispose releases this object's handle to the process without ending the process.
                if (process != null) { process.Dispose(); }
            }
            catch (Win32Exception e)
            {
                // Example: a missing executable raises a Win32Exception with code 2 and sets only
                // getErrorFileNotFound. Code 5 sets getErrorAccessDenied, and any other code sets
                // getErrorOther.
                if (e.NativeErrorCode == ERROR_FILE_NOT_FOUND)
                {
                    // 指定されたファイルが見つからない
                    bErrorFileNotFound = true;
                }
                else if (e.NativeErrorCode == ERROR_ACCESS_DENIED)
                {
                    // ファイルにアクセスできない
                    bErrorAccessDenied = true;
                }
                else
                {
                    // その他のエラー
                    bErrorOther = true;
                }
            }
            catch
            {
                // Failures that are not Win32 errors, such as a null FileName failing at Trim,
                // count as other errors.
                Trace.WriteLine("CATCH: NewProcess");
                bErrorOther = true;
            }
        }

        private void NewProcessMakeBat(string FileName, string Arguments, bool Hidden, string bfname, string dfname, string dfname_org)
        {
            // バッチファイル作成
            using (StreamWriter sw = File.CreateText(bfname))
            {
                try
                {
                    // The batch holds FileName and Arguments joined by one space, followed by a
                    // del of dfname once that line returns.
                    sw.WriteLine("");
                    sw.WriteLine(FileName + " " + Arguments);
                    sw.WriteLine("");

                    // Any nonzero TestRegFileChangeWait adds a ping-based delay of several seconds
                    // before the delete. Both branches end with the same del line.
                    if (0 != Properties.Settings.Default.TestRegFileChangeWait)
                    {
                        // テストメニューの "Regim.exeレジストリ切換速度を遅くする" が有効
                        // バッチ終了前に 10秒待機する
                        sw.WriteLine("ping localhost -n 10");
                        sw.WriteLine("");

                        sw.WriteLine("del " + dfname);
                        sw.WriteLine("");
                    }
                    else
                    {
                        sw.WriteLine("del " + dfname);
                        sw.WriteLine("");
                    }
                }
                catch
                {
                    // A write failure is only traced, and the batch is still started below with
                    // whatever was written.
                    Trace.WriteLine("CATCH: NewProcessMakeBat: make()");
                }
            }

            // プロセス起動
            {
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = bfname;
                p.StartInfo.Arguments = null;

                // A setting of exactly 2 leaves the batch window unchanged even when Hidden is
                // true.
                if (2 != Properties.Settings.Default.TestRegFileChangeWait)
                {
                    // テストメニューの "Regim.exeレジストリ切換速度を遅くする" が "してしない"以外

                    // 非表示にする？
                    if (Hidden == true)
                    {
                        // コンソールウインドウ・非表示
                        p.StartInfo.CreateNoWindow = false;
                        p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    }
                }

                // 自分自身で同期を取る場合は待たない
                Trace.WriteLine("TRACE: NewProcessMakeBat: Process.Start()");
                // Start has no handler here, so a failure reaches the caller of the constructor
                // and the error flags stay false.
                p.Start();

                //// バッチファイルとの同期

                Trace.WriteLine("TRACE: NewProcessMakeBat: delete wait start");
                // Worked number: the file is checked after each 100 ms sleep, and the loop gives
                // up once the counter passes 100. That makes 101 checks, roughly 10.1 seconds plus
                // message handling.
                const int cMaxCount = 100;
                int iWaitCounter = 0;
                while (true)
                {
                    Thread.Sleep(100);
                    // A new FileIO for dfname_org is built on every pass, and its getExists
                    // decides when the wait ends.
                    FileIO fio = new FileIO(dfname_org);
                    if (false == fio.getExists)
                    {
                        Trace.WriteLine("TRACE: NewProcessMakeBat: delete wait finish " + fio.getFullName);
                        break;
                    }

                    iWaitCounter++;
                    if (cMaxCount < iWaitCounter)
                    {
                        Trace.WriteLine("TRACE: NewProcessMakeBat: delete wait timeout " + fio.getFullName);
                        break;
                    }
                    // DoEvents keeps this thread's window messages processed while it waits,
                    // because the loop runs on the caller's thread.
                    Application.DoEvents();
                }
                // The batch may still be running when the wait times out; Dispose does not stop
                // it.
                p.Dispose();
            }
        }
    }
}
