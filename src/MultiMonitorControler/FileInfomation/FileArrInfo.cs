/*
 * Pairs an index with a file name, both fixed by the constructor and exposed only through
 * read-only properties.
 */
namespace MultiMonitorControler.FileInfomation
{
	public class FileArrInfo
	{
		private int		index;
		private string	fname;

		//コンストラクタ
		public FileArrInfo( int	index, string	fname )
		{
			this.index	= index;
			this.fname	= fname;
		}
		
		//プロパティ
		public int		getIndex		{ get{ return index; } }
		public string	getFileName		{ get{ return fname; } }
	}
}
