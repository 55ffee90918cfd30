/*
 * Makes DataTable build DataRowBase rows, because GetRowType and NewRowFromBuilder both name that
 * type.
 */
using System;
using System.Data;

namespace FENLEREN.Data
{
	/// <summary>
	/// A DataTable whose rows are DataRowBase.
	/// </summary>
	[Serializable]
	public class DataTableBase : DataTable
	{
		public DataTableBase()
		{
		}

		public DataTableBase(string tableName) : base(tableName)
		{
		}

		/// <summary>
		/// Deserialization constructor that a serializable DataTable subclass needs.
		/// </summary>
		protected DataTableBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Hides DataTable.NewRow; the cast holds because NewRowFromBuilder creates each row as a
		/// DataRowBase.
		/// </summary>
		public new DataRowBase NewRow()
		{
			return (DataRowBase)base.NewRow();
		}

		protected override Type GetRowType()
		{
			return typeof(DataRowBase);
		}

		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return new DataRowBase(builder);
		}
	}
}
