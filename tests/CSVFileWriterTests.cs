/*
 * Writes two Row objects through the CSVFileWriter instance to a temporary file and compares the
 * exact text, read back as Shift-JIS. It then expects an IOException for a path under a folder
 * that cannot exist.
 */
using System;
using System.IO;
using System.Text;
using MMILib.CSV;
using Xunit;

namespace MultiMonitorControler.Tests
{
    /// <summary>
    /// The CSV export of MMILib: one row per entity, its values escaped, its failures reported.
    /// </summary>
    public class CSVFileWriterTests
    {
        public class Row
        {
            /// <summary>
            /// The header uses Monitor for this property; Note keeps its property name.
            /// </summary>
            [CSVPropertyName(Name = "Monitor")]
            public string Name { get; set; }
            public string Note { get; set; }
        }

        [Fact]
        public void WritesEveryValueInItsColumnAndReportsAFileItCannotWrite()
        {
            string path = Path.GetTempFileName();
            try
            {
                var rows = new object[] { new Row { Name = "A", Note = "x, \"y\"\r\nz" }, new Row { Name = "B", Note = null } };
                CSVFileWriter.getInstance().write(rows, path);
                // The comma, quotes and line break force quoting, with the quotes doubled; a null
                // becomes an empty field.
                Assert.Equal("Monitor,Note\r\nA,\"x, \"\"y\"\"\r\nz\"\r\nB,\r\n", File.ReadAllText(path, Encoding.GetEncoding("Shift-JIS")));

                // The temporary file stands as a directory in this path.
                Assert.ThrowsAny<IOException>(() => CSVFileWriter.getInstance().write(rows, Path.Combine(path, "missing", "out.csv")));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
