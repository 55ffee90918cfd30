using System;
using System.Data.Common;

namespace FENLEREN.Data
{
	/// <summary>
	/// A filter: a column equal to a value, or two filters joined by AND. QueryBFL turns it into a
	/// parameterised WHERE clause.
	/// </summary>
	[Serializable]
	public class Criteria
	{
		private string _columnName;
		private object _value;
		private Criteria _left;
		private Criteria _right;

		private Criteria()
		{
		}

		public static Criteria EqualCriteria(string columnName, object value)
		{
			Criteria c = new Criteria();
			c._columnName = columnName;
			c._value = value;
			return c;
		}

		/// <summary>Joins two filters; a null side leaves the other one as it is.</summary>
		public static Criteria AndCriteria(Criteria left, Criteria right)
		{
			if (left == null)
				return right;
			if (right == null)
				return left;
			Criteria c = new Criteria();
			c._left = left;
			c._right = right;
			return c;
		}

		/// <summary>The WHERE text of this filter; each value is added to the command as a parameter.</summary>
		internal string ToSql(DbCommand command)
		{
			if (_left != null)
				return "(" + _left.ToSql(command) + " AND " + _right.ToSql(command) + ")";
			if (_value == null || _value == DBNull.Value)
				return _columnName + " IS NULL";
			DbParameter p = command.CreateParameter();
			p.ParameterName = "p" + command.Parameters.Count;
			p.Value = _value;
			command.Parameters.Add(p);
			return _columnName + " = @" + p.ParameterName;
		}
	}
}
