using System;
using System.Data;

namespace FENLEREN.Data
{
	/// <summary>
	/// A row of a DataTableBase.
	/// </summary>
	public class DataRowBase : DataRow
	{
		protected internal DataRowBase(DataRowBuilder builder) : base(builder)
		{
		}

		/// <summary>This row's values by column name, to be handed to a facade's Insert.</summary>
		public FreeDataRow GetFreeDataRow()
		{
			FreeDataRow row = new FreeDataRow();
			foreach (DataColumn column in this.Table.Columns)
				row[column.ColumnName] = this[column];
			return row;
		}
	}
}
