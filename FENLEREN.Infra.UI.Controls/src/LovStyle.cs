using FENLEREN.Infra.UI.Controls.Enumeration;

namespace FENLEREN.Infra.UI.Controls
{
	namespace Enumeration
	{
		/// <summary>
		/// Specifies how a buttom button lov appear 
		/// </summary>
		public enum LovStyle
		{
			/// <summary>
			/// Both Text and Code and Button on the top
			/// </summary>
			TextCodeButton,

			/// <summary>
			/// Text and Code
			/// </summary>
			TextCode,

			/// <summary>
			/// Text and Button
			/// </summary>
			TextButton,

			/// <summary>
			/// Code and Button
			/// </summary>
			CodeButton,
			CodeTitle = TextCodeButton,
			CodeOnly = CodeButton,
			TitleOnly = TextButton,
			Default = TextCodeButton
		}
	}

}
