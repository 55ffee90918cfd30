using System;

namespace FENLEREN.Infra.Common.Utils
{
	/// <summary>
	/// The language of the user interface; Persian, Farsi and Arabic name the same right-to-left state.
	/// </summary>
	public enum UILanguageType
	{
		Persian = 0,
		Farsi = Persian,
		Arabic = Persian,
		English = 1
	}
}
