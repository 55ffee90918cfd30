using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls.Win32
{
	#region Extended Message Value

	/// <summary>
	/// Hot key modifier flags
	/// </summary>
	public enum Modifiers
	{
		/// <summary>
		/// Alt key
		/// </summary>
		MOD_ALT = 0x0001,
		/// <summary>
		/// Control key
		/// </summary>
		MOD_CONTROL = 0x0002,

		/// <summary>
		/// Shift key
		/// </summary>
		MOD_SHIFT = 0x0004,

		/// <summary>
		/// Windows key
		/// </summary>
		MOD_WIN = 0x0008
	} // enum

	#endregion
}
