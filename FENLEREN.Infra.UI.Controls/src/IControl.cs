namespace FENLEREN.Infra.UI.Controls
{
	/// <summary>
	/// A form field that a host binding manager drives: it is bound to the column named by
	/// DataMember, takes and gives its value through SetValue/GetValue (DBNull when empty), goes
	/// back to its default on Reset when Resetable, and is locked for viewing through EditLock.
	/// FarsiName is the field's name in messages; PromptProvider writes its prompt into it.
	/// </summary>
	public interface IControl
	{
		/// <summary>
		/// An empty value is refused by the binder; PromptProvider draws the red asterisk for it.
		/// </summary>
		bool Required { get; set; }

		string FarsiName { get; set; }

		bool Resetable { get; set; }

		string DataMember { get; set; }

		ControlFocusStyle FocusStyle { get; set; }

		/// <summary>
		/// Keyboard layout switched to when the field gets the focus.
		/// </summary>
		KeyboardLanguages Language { get; set; }

		bool EditLock { get; set; }

		bool Visible { get; set; }

		void SetValue(object value);

		object GetValue();

		void Reset();

		void ClearError();

		void SetError(string message);

		void Select();

		void Focus();
	}
}
