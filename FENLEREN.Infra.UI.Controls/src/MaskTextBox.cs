using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls
{
	/// <summary>
	/// Masked text box used for the date and time parts of DateTimePicker. It carries the field
	/// metadata of the library's controls, switches the keyboard layout on focus and gives the
	/// typed characters alone through TextExcludePromptAndLiterals.
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.MaskedTextBox))]
	public class MaskTextBox : System.Windows.Forms.MaskedTextBox
	{
		private string _DataMember = "";
		private string _FarsiName = "";
		private string _DefaultValue = "";
		private ControlFocusStyle _FocusStyle = ControlFocusStyle.None;
		private KeyboardLanguages _language;

		public MaskTextBox()
		{
		}

		[DefaultValue("")]
		public string DataMember
		{
			get { return _DataMember; }
			set { _DataMember = value; }
		}

		[DefaultValue("")]
		public string FarsiName
		{
			get { return _FarsiName; }
			set { _FarsiName = value; }
		}

		public string DefaultValue
		{
			get { return _DefaultValue; }
			set { _DefaultValue = value; }
		}

		public ControlFocusStyle FocusStyle
		{
			get { return _FocusStyle; }
			set { _FocusStyle = value; }
		}

		public KeyboardLanguages Language
		{
			get { return _language; }
			set { _language = value; }
		}

		/// <summary>
		/// Read-only with the back colour kept, so a locked field looks like an open one.
		/// </summary>
		[DefaultValue(false)]
		public bool EditLock
		{
			get { return this.ReadOnly; }
			set
			{
				Color c = this.BackColor;
				this.ReadOnly = value;
				this.BackColor = c;
			}
		}

		/// <summary>
		/// Only the characters the user typed, without prompt characters and mask literals: ""
		/// for an untouched "1000/00/00" mask.
		/// </summary>
		[Browsable(false)]
		public string TextExcludePromptAndLiterals
		{
			get
			{
				MaskedTextProvider provider = this.MaskedTextProvider;
				if (provider == null)
					return this.Text;
				return provider.ToString(false, false);
			}
		}

		/// <summary>
		/// Raised for each typed character before the mask takes it; a handler may refuse it
		/// (Handled) or change it. Mono's MaskedTextBox never raises Control.KeyPress while a mask
		/// is set, so the box raises its own; nor does it refuse typing when ReadOnly, so the box
		/// does.
		/// </summary>
		public new event KeyPressEventHandler KeyPress;

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (KeyPress != null)
				KeyPress(this, e);
			if (!e.Handled && !this.ReadOnly)
				base.OnKeyPress(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			Module.SetKeyboardLanguage(_language);
			if (_FocusStyle == ControlFocusStyle.SelectAll)
				this.SelectAll();
			base.OnGotFocus(e);
		}
	}
}
