/*
 * Gives a link label the same IControl field behaviour as Label. Its text is the value, empty text
 * and DBNull.Value stand for each other, EditLock toggles Enabled, and Required and FocusStyle are
 * fixed at false and None.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls
{
	[ToolboxBitmap(typeof(System.Windows.Forms.LinkLabel))]
	public class LinkLabel : System.Windows.Forms.LinkLabel, IControl
	{
		private string _FarsiName;
		private bool _Resetable;
		private string _DataMember;
		private ErrorProvider _errProvider;
		private KeyboardLanguages _language;
		private string _DefaultValue;

		public LinkLabel()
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
			// The value must be DBNull or a string. The direct cast makes any other type, such as
			// an int, throw InvalidCastException instead of being converted.
			if(value.Equals(DBNull.Value))
				this.Text = "";
			else
				this.Text = (string)value;
		}

		object IControl.GetValue()
		{
			// Empty text reads back as DBNull.Value, so a SetValue of DBNull round-trips.
			if(Text == "")
				return DBNull.Value;
			else
				return Text;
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

		void IControl.Reset()
		{
			this.Text = _DefaultValue;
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

		public void ClearError()
		{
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
				// Locking disables the link, so it takes no mouse clicks while locked, and the
				// getter infers the lock from Enabled.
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

        void IControl.Select()
        {
            // Calls the public Control.Select, not this interface member. An explicit
            // implementation is reachable only through an IControl reference.
            this.Select();
        }

        bool IControl.Visible
        {
            set { base.Visible = value; }
            get { return base.Visible; }
        }

    }
}
