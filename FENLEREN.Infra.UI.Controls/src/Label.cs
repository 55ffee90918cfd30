/*
 * Makes a label act as a display-only IControl field whose value is its text. Empty text and
 * DBNull.Value map to each other in both directions, so a cleared label reads back as a database
 * null. EditLock is expressed through Enabled, and Reset writes DefaultValue back as text.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls
{
	[ToolboxBitmap(typeof(System.Windows.Forms.Label))]
	public class Label : System.Windows.Forms.Label, IControl
	{
		private string _FarsiName;
		private bool _Resetable;
		private string _DataMember;
		private ErrorProvider _errProvider;
		private KeyboardLanguages _language;
		private string _DefaultValue = "";

		public Label()
		{
			
			_FarsiName = "";
			_Resetable = false;
			_DataMember = "";
            _DefaultValue = "";
		}

        public string DefaultValue
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }

       public bool Resetable
		{
			set
			{
				_Resetable = value;
			}
			get
			{
				return _Resetable;
			}
		}

		public string FarsiName
		{
			set
			{
				_FarsiName = value;
			}
			get
			{
				return _FarsiName;
			}
		}


		public string DataMember
		{
			set
			{
				_DataMember = value;
			}
			get
			{
				return _DataMember;
			}
		}

		void IControl.SetValue(object value)
		{
			
			// DBNull becomes empty text; any other value shows its ToString, so 12.5 becomes
			// "12.5". GetValue then returns that string, not the original type.
			if(value.Equals(DBNull.Value))
				this.Text = "";
			else
				this.Text = value.ToString();
		}

		object IControl.GetValue()
		{
			
			if(this.Text == "")
				return DBNull.Value;
			else
				return this.Text;
		}

        bool IControl.Required
		{
			get
			{
				return false;
			}
			set
			{
				
			}
		}

		ControlFocusStyle IControl.FocusStyle
		{
			set
			{
				
			}
			get
			{
				return ControlFocusStyle.None;
			}
		}

		void IControl.Reset()
		{
			// Writes DefaultValue into Text directly rather than going through SetValue.
			this.Text = this._DefaultValue;
		}

		public void ClearError()
		{
			// Passed by reference so the helper can assign the provider field.
			FENLEREN.Infra.UI.Controls.Module.ClearErrorProviderMessage(this, ref _errProvider);
		}

		public void SetError(string message)
		{
			FENLEREN.Infra.UI.Controls.Module.SetErrorProviderMessage(this, ref _errProvider, message);
		}

		bool IControl.EditLock
		{
			set
			{
				// Locking disables the label, so the getter reads the lock back as the inverse of
				// Enabled.
				this.Enabled = !value;
			}
			get
			{
				return !this.Enabled;
			}
		}

		KeyboardLanguages IControl.Language
		{
			set
			{
				_language = value;
			}
			get
			{
				return _language;
			}
		}

		void IControl.Focus()
		{
			base.Focus();
		}

		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // Label
            // 
            this.Margin = new System.Windows.Forms.Padding(0);
            this.UseCompatibleTextRendering = true;
            this.ResumeLayout(false);
		}

        void IControl.Select()
        {
            base.Select();
        }

        bool IControl.Visible
        {
            set { base.Visible = value; }
            get { return base.Visible; }
        }


    }
}
