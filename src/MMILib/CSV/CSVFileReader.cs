/*
 * Empty CSV reader type; its only member is a parameterless constructor with no body.
 */
namespace MMILib.CSV
{
    public class CSVFileReader
    {
        public CSVFileReader()
		{
        }
    }
}
