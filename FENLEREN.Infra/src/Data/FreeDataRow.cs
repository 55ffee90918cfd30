using System;
using System.Collections;

namespace FENLEREN.Data
{
	/// <summary>
	/// Values by column name (case-insensitive), not tied to any table.
	/// </summary>
	[Serializable]
	public class FreeDataRow
	{
		private Hashtable _values = new Hashtable(StringComparer.OrdinalIgnoreCase);

		public object this[string columnName]
		{
			get { return _values[columnName]; }
			set { _values[columnName] = value; }
		}
	}
}
