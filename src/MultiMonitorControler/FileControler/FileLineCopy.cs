/*
 * Copies a text file line by line into a second file, passing each line and a caller object
 * through a callback and writing whatever it returns. getResult reports whether the whole copy
 * finished.
 */
using System;
using System.IO;

namespace MultiMonitorControler.FileControler
{
    /// <summary>
    /// 行単位でテキストファイルをコピーしながら編集処理する
    /// なお、原ファイルとコピーファイルは別々の名前にしておくこと
    /// </summary>
    class FileLineCopy
    {
        /// <summary>
        /// Receives each line without its line ending, plus the caller's object; the returned
        /// string becomes one output line.
        /// </summary>
        public delegate String FileLineCopyCB(String strLine ,object ob);
        
        private bool bResult;

        bool setResult
        {
            set { this.bResult = value; }
        }
        public bool getResult
        {
            get { return this.bResult; }
        }


        public FileLineCopy(string fname, string tname, FileLineCopyCB cb ,object ob)
        {
            using (StreamReader reader = File.OpenText(fname))
            using (StreamWriter writer = File.CreateText(tname))
            {
                try
                {
                    String line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        writer.WriteLine(cb(line,ob));
                    }
                    // Set only after every line is written; an exception inside the loop leaves
                    // getResult false and is only traced. Opening either file happens outside the
                    // try, so those failures propagate from the constructor.
                    setResult = true;
                }
                catch
                {
                    System.Diagnostics.Trace.WriteLine("CATCH: FileLineCopy");
                }
            }
        }
    }
}
