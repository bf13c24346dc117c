/*
 * Writes an array of objects as a delimited text file with one header row and one row per object.
 * One shared instance, created on the first getInstance call, holds the line ending, separator and
 * encoding, so changing them affects every later write through it. write reads the public
 * properties of the first element's type by reflection, takes header names from
 * CSVPropertyNameAttribute where present, builds the whole text in memory and writes it to disk as
 * one encoded block.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;

namespace MMILib.CSV
{
    public class CSVFileWriter
	{
        /// <summary>
        /// Created lazily by getInstance and kept for the rest of the process.
        /// </summary>
        private static CSVFileWriter _instance;

        private string carridgeReturn = "\r\n";
		public string CarridgeReturn
		{
			 get{ return carridgeReturn; }
			 set{ carridgeReturn = value; }
		}
        /// <summary>
        /// Defaults to Shift-JIS; the whole text is converted with it just before writing.
        /// </summary>
        private Encoding charcterEncoding = Encoding.GetEncoding("Shift-JIS");
        public Encoding CharcterEncoding
		{
			 get{ return charcterEncoding; }
			 set{ charcterEncoding = value; }
		}
        /// <summary>
        /// Used both between fields and as a quoting trigger when a value contains it.
        /// </summary>
        private string splitter = ",";
		public string Splitter
		{
			 get{ return splitter; }
			 set{ splitter = value; }
		}

        private CSVFileWriter(){}

        public static CSVFileWriter getInstance()
		{
            if (_instance == null)
            {
                _instance = new CSVFileWriter();
            }
            return _instance;
        }

        public void write(object[] entities , string path)
		{
			// An empty array returns without creating or touching the file.
			if(entities.Length < 1)
			{
				return;
			}

            StringBuilder buffer = new StringBuilder();

			// Columns come from the first element's type, so every element must have these
			// properties or GetValue throws; reflection does not promise a property order.
			Type type = entities[0].GetType();
			PropertyInfo[] properties = type.GetProperties();
			string separator = "";
			for(int i = 0; i < properties.Length; i++)
			{
				string propertyName = null;
                object[] atts = properties[i].GetCustomAttributes(
                                                typeof(CSVPropertyNameAttribute), false);
                // If several attributes match, the last one's Name wins; a failed cast is ignored.
                foreach (object att in atts )
				{
                    try{
                        CSVPropertyNameAttribute svAtt = (CSVPropertyNameAttribute)att;
                        propertyName = svAtt.Name;
                    }catch{
                    }
				}

                buffer.Append(separator);
                if(propertyName != null)
                {
                    buffer.Append(propertyName);
                }else{
                    buffer.Append(properties[i].Name);
                }
                // The separator is empty before the first column and the splitter after it.
                separator = splitter;
			}

            buffer.Append(carridgeReturn);
            
            foreach(object entity in entities)
            {
                separator = "";
                for(int i = 0; i < properties.Length; i++)
                {
                    buffer.Append(separator);
                    // A null value is written empty. A value holding the separator, a quote or a
                    // line break is quoted, with its quotes doubled.
                    string value = Convert.ToString(properties[i].GetValue(entity, null));
                    if ((value.IndexOf(splitter) >= 0) || (value.IndexOfAny(new char[] { '"', '\r', '\n' }) >= 0))
                    {
                        value = "\"" + value.Replace("\"", "\"\"") + "\"";
                    }
                    buffer.Append(value);
                    separator = splitter;
                }
				
                buffer.Append(carridgeReturn);
            }

			FileStream fs = null;
			try
			{
                // File.Create overwrites an existing file; a write error reaches the caller once
                // the file is closed.
                fs = File.Create(path);
                // The full text is encoded in one call, so memory holds both the string and its
                // bytes.
                byte[] bytes = charcterEncoding.GetBytes(buffer.ToString());

                fs.Write(bytes, 0, bytes.Length);
            }
            finally
			{
                if(fs != null) fs.Close();
            }
        }
    }
}
