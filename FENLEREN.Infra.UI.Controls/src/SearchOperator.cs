using System.Data.Odbc;
using FENLEREN.Infra.Common.Utils;

namespace FENLEREN.Infra.UI.Controls
{
	namespace Enumeration
	{
		/// <summary>
		/// Controls how the Column is Searched
		/// </summary>
		public enum SearchOperator
		{
			/// <summary>
			/// Equal to the searched object
			/// </summary>
			Equal,
			/// <summary>
			/// Center of the searched object
			/// </summary>
			Center,
			/// <summary>
			/// Left of the searched object
			/// </summary>
			Left,
			/// <summary>
			/// Right of the searched object
			/// </summary>
			Right
		}
	}


}
