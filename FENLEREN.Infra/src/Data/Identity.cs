using System;
using System.Collections;
using System.Data;

namespace FENLEREN.Data
{
	/// <summary>
	/// The key values, by column name, that a sequence or an insert gives back.
	/// </summary>
	[Serializable]
	public class Identity
	{
		private Hashtable _values = new Hashtable(StringComparer.OrdinalIgnoreCase);

		public Identity()
		{
		}

		public object this[string columnName]
		{
			get { return _values[columnName]; }
			set { _values[columnName] = value; }
		}

		/// <summary>Writes each key value into the row's column of the same name.</summary>
		public void CopyTo(DataRow row)
		{
			foreach (DictionaryEntry e in _values)
				if (row.Table.Columns.Contains((string)e.Key))
					row[(string)e.Key] = e.Value == null ? DBNull.Value : e.Value;
		}
	}
}
