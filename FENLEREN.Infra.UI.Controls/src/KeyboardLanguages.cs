namespace FENLEREN.Infra.UI.Controls
{
	/// <summary>
	/// Keyboard layout a field switches to on focus (Module.SetKeyboardLanguage). Only Farsi gives
	/// the Persian layout; the others give the US layout, so Persian date and time boxes get
	/// ASCII digits. Farsi is first, the default of a field that never sets its language.
	/// </summary>
	public enum KeyboardLanguages
	{
		Farsi = 0,
		English,
		Persian,
		Arabic
	}
}
