namespace FENLEREN.Infra.UI.Controls
{
	namespace Enumeration
	{
		/// <summary>
		/// Specifies how a control border appears
		/// </summary>
		public enum AppearanceStyle
		{
			/// <summary>
			/// Flat border
			/// </summary>
			Flat = 0,

			/// <summary>
			/// Three dimensional border
			/// </summary>
			Fixed3D = 1,
			Normal = Fixed3D
		}
	}
}
