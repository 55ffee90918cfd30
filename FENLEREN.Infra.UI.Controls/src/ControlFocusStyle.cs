namespace FENLEREN.Infra.UI
{
	/// <summary>
	/// What a field does when it gets the focus. SelectAll selects its whole text; NotSelectAll
	/// leaves the caret at the start. The other styles are kept by the controls but add nothing
	/// on focus.
	/// </summary>
	public enum ControlFocusStyle
	{
		None = 0,
		Default,
		Normal,
		Solid,
		SelectAll,
		NotSelectAll,
		EnterAndLeave,
		FocusInControlNotInHeader,

		/// <summary>
		/// Grid cell editors: nothing on focus, as None.
		/// </summary>
		Type_1 = None
	}
}
