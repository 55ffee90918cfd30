using System;

namespace FENLEREN.Data
{
	/// <summary>
	/// A select statement and the filter that QueryBFL applies to its rows.
	/// </summary>
	[Serializable]
	public class Query
	{
		private string _selectText;
		private Criteria _criteria;

		public Query()
		{
		}

		public Query(string selectText)
		{
			this._selectText = selectText;
		}

		public string SelectText
		{
			get { return _selectText; }
			set { _selectText = value; }
		}

		public Criteria Criteria
		{
			get { return _criteria; }
			set { _criteria = value; }
		}

		/// <summary>A copy whose Criteria can be replaced without touching this query.</summary>
		public Query Copy()
		{
			Query q = new Query(_selectText);
			q._criteria = _criteria;
			return q;
		}
	}
}
