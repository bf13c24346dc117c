/*
 * Attribute whose Name, set on a property, replaces that property's name in CSVFileWriter's header
 * row.
 */
using System;

namespace MMILib.CSV
{
	public class CSVPropertyNameAttribute : Attribute
	{
		private string name;
		public string Name
		{
			get{ return name; }
			set{ name = value; }
		}
	}
}
