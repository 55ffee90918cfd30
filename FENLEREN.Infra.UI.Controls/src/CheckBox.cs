/*
 * Wraps the WinForms check box so a form framework can drive it through IControl: SetValue maps
 * DBNull to unchecked and converts anything else to bool, and GetValue returns Checked. The
 * EditLock flag gates user clicks in OnClick, and Reset restores DefaultValue. Required and
 * FocusStyle always report false and Solid.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls
{
    [ToolboxBitmap(typeof(System.Windows.Forms.CheckBox))]
    public class CheckBox : System.Windows.Forms.CheckBox,IControl
    {
        private string _FarsiName = "";
        private bool _Resetable = true;
        private string _DataMember = "";

        /// <summary>
        /// Starts null and is passed by ref to the Module helpers, so they can assign the instance
        /// kept here.
        /// </summary>
        private ErrorProvider _errProvider;
        private bool _setInternalValue = false;
        private bool _editLock = false;
        private KeyboardLanguages _language;
        private bool _DefaultValue=false;
        public CheckBox()
        {
        }
        [DefaultValue(false)]
        public bool DefaultValue 
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }
        protected override void OnClick(EventArgs e)
        {
            // A click reaches the base toggle only when the control is not edit-locked, or while
            // SetValue has raised _setInternalValue.
            if(_setInternalValue || ! _editLock)
                base.OnClick(e);
        }
        void IControl.Reset()
        {
            // Does not consult Resetable; it always restores DefaultValue, which is false unless
            // set.
            this.Checked = _DefaultValue;
        }
        [DefaultValue(true)]
        public bool Resetable
        {
            get { return _Resetable; }
            set { _Resetable = value; }
        }
        [DefaultValue("")]
        public string FarsiName
        {
            get { return _FarsiName; }
            set { _FarsiName = value; }
        }
        [DefaultValue("")]
        public string DataMember
        {
            get { return _DataMember; }
            set { _DataMember = value; }
        }
        void IControl.SetValue(object value)
        {
            _setInternalValue = true;
            try
            {
                // value must not be null, since Equals is called on it. Convert.ToBoolean maps 1
                // to true and 0 to false; an unconvertible string such as "yes" throws
                // FormatException, and the finally block still clears the flag.
                if (value.Equals(DBNull.Value))
                    this.Checked = false;
                else
                    this.Checked = Convert.ToBoolean(value);
            }
            finally
            {
                _setInternalValue = false;
            }
        }
        object IControl.GetValue()
        {
            return this.Checked;
        }
        bool IControl.Required
        {
            set { }
            get { return false; }
        }
        ControlFocusStyle IControl.FocusStyle
        {
            set { }
            get { return ControlFocusStyle.Solid; }
        }
        public void ClearError()
        {
            Module.ClearErrorProviderMessage(this, ref _errProvider);
        }

        public void SetError(string message)
        {
            Module.SetErrorProviderMessage(this, ref _errProvider, message);
        }
        bool IControl.EditLock
        {
            get { return _editLock; }
            set
            {
                _editLock = value;
            }
        }
        void IControl.Select()
        {
            // Inside the explicit implementation this binds to Control.Select, not back to
            // IControl.Select, so it does not recurse; Focus and Visible below work the same way.
            this.Select();
        }
        KeyboardLanguages IControl.Language
        {
            get { return _language; }
            set { _language = value; }
        }

        void IControl.Focus()
        {
            this.Focus();
        }
        bool IControl.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }
    }
}
