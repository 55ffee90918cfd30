namespace FENLEREN.Infra.UI.Controls
{
	/// <summary>
	/// Specifies the kind of value an entry holds
	/// </summary>
	public enum ExType
	{
		/// <summary>
		/// Time value
		/// </summary>
		Time = 0,
		/// <summary>
		/// Date value
		/// </summary>
		Date = 1,
		/// <summary>
		/// Integer value
		/// </summary>
		Int = 2,
		/// <summary>
		/// Numeric value
		/// </summary>
		Number = 3,
		/// <summary>
		/// General value
		/// </summary>
		General = 4,
		/// <summary>
		/// Money value
		/// </summary>
		Money = 5
	}
}
