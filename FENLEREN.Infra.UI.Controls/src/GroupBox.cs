/*
 * Wraps a group box as an IControl whose value is the Value of its checked RadioButton child, so a
 * set of radio buttons acts as one bound field. Reading scans the children for the first checked
 * one. Writing checks each child whose Value text matches and unchecks the rest. EditLock is
 * pushed down to every radio child. Required and FocusStyle are fixed at false and None, and error
 * messages go through the shared Module helpers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls
{
	[ToolboxBitmap(typeof(System.Windows.Forms.GroupBox))]
	public class GroupBox : System.Windows.Forms.GroupBox, IControl
	{
		private string _FarsiName;
		private bool _Resetable;
		private string _DataMember;
		private ErrorProvider _errProvider;
		private bool _editLock;
		private KeyboardLanguages _language;
        private string _DefaultValue;

		public GroupBox()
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
			foreach(Control ctrl in this.Controls)
			{
				// Compares by ToString, so setting the integer 2 checks a child whose Value is the
				// string "2". Every non-matching child is unchecked, so an unmatched value leaves
				// none checked.
				if(ctrl is RadioButton)
					((RadioButton)ctrl).Checked = value.ToString().Equals(((RadioButton)ctrl).Value.ToString());
			}
		}

		object IControl.GetValue()
		{
			foreach(Control ctrl in this.Controls)
			{
				if(ctrl is RadioButton)
					if(((RadioButton)ctrl).Checked)
						return ((RadioButton)ctrl).Value;
			}
			// With no checked child, the group reports DBNull.Value as an empty field.
			return DBNull.Value;
		}

		void IControl.Reset()
		{
            ((IControl)this).SetValue(_DefaultValue);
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
			// The field is passed by reference, so the helper may assign the provider stored on
			// this control.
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
				_editLock = value;
				foreach(Control ctrl in this.Controls)
				{
					if(ctrl is RadioButton)
						((RadioButton)ctrl).EditLock = _editLock;
				}
			}
			get
			{
				return _editLock;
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
            base.Select();
        }

        bool IControl.Visible
        {
            set { base.Visible = value; }
            get { return base.Visible; }
        }

    }
}
