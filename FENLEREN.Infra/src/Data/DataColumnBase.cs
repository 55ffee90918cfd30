/*
 * Declares a named, typed DataColumn for static column definitions.
 */
using System;
using System.Data;

namespace FENLEREN.Data
{
	[Serializable]
	public class DataColumnBase : DataColumn
	{
		public DataColumnBase(string columnName, Type dataType) : base(columnName, dataType)
		{
		}
	}
}
