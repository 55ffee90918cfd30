namespace FENLEREN.Infra.UI.Controls
{
	/// <summary>
	/// Moves through the rows of a bound list. On an empty list BOF and EOF are both true, and
	/// IsFirst and IsLast both return true.
	/// </summary>
	public interface IDataRowNavigator
	{
		bool BOF { get; }

		bool EOF { get; }

		/// <summary>
		/// Zero-based position of the current row.
		/// </summary>
		int CurrentPos { get; }

		int RecCount { get; }

		bool IsFirst();

		bool IsLast();

		void MoveFirst();

		void MovePrevious();

		void MoveNext();

		void MoveLast();

		/// <summary>
		/// Moves to the row with this one-based number, as the navigator's box shows it.
		/// </summary>
		void Move(int position);
	}
}
