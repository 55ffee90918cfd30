using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls
{
    /// <summary>
    /// Wraps a System.Windows.Forms.TextBox in a UserControl. Most properties pass straight through
    /// to the inner box, while validation, formatting and the More button live here.
    /// </summary>
    [System.Drawing.ToolboxBitmapAttribute(typeof(System.Windows.Forms.TextBox))]
    public class TextBox : System.Windows.Forms.UserControl, IControl
    {
        // Variables
        /// <summary>
        /// Required variable.
        /// </summary>
        private bool _Required = false;

        /// <summary>
        /// FarsiName variable.
        /// </summary>
        private string _FarsiName = "";

        /// <summary>
        /// Resetable variable.
        /// </summary>
        private bool _Resetable = false;

        /// <summary>
        /// MoreButton variable.
        /// </summary>
        private bool _MoreButton = false;

        /// <summary>
        /// DataMember variable.
        /// </summary>
        private string _DataMember = "";

        /// <summary>
        /// FocusStyle variable.
        /// </summary>
        private ControlFocusStyle _FocusStyle = ControlFocusStyle.NotSelectAll;

        /// <summary>
        /// ExType variable.
        /// </summary>
        private ExType _Type = ExType.General;

        /// <summary>
        /// DataFormat variable.
        /// </summary>
        private string _DataFormat = "";

        /// <summary>
        /// ErrorProvider variable.
        /// </summary>
        private ErrorProvider _errProvider;

        /// <summary>
        /// Language variable.
        /// </summary>
        private KeyboardLanguages _language = KeyboardLanguages.Farsi;

        /// <summary>
        /// PromptProvider variable.
        /// </summary>
        private PromptProvider _promptProvider = null;

        /// <summary>
        /// DefaultValue variable.
        /// </summary>
        private string _DefaultValue = "";

        private System.Windows.Forms.TextBox txtBox;
        private DropDownButton btnMore;

        // Not Custom Variable.
        private bool _UCase = false;
        // Events
        public event System.EventHandler TextChanged;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public TextBox()
        {
            InitializeComponent();

            // Repaint on every resize so the custom border drawn in OnPaint follows the size.
            this.ResizeRedraw = true;

            // Created here because the Required setter and the pop-up form use it right away.
            _promptProvider = new PromptProvider(this);

            // Calling txtBox Events.
            txtBox.KeyPress += new KeyPressEventHandler(txtBox_KeyPress);
            txtBox.GotFocus += new EventHandler(txtBox_GotFocus);
            txtBox.TextChanged += new EventHandler(txtBox_TextChanged);
            txtBox.DoubleClick += new EventHandler(txtBox_DoubleClick);
            txtBox.Click += new EventHandler(txtBox_Click);
            txtBox.KeyDown += new KeyEventHandler(txtBox_KeyDown);
            txtBox.KeyUp += new KeyEventHandler(txtBox_KeyUp);
            txtBox.LostFocus += new EventHandler(txtBox_LostFocus);
            txtBox.MouseClick += new MouseEventHandler(txtBox_MouseClick);
        }

        public void SelectAll()
        {
            txtBox.SelectAll();
        }

        /// <summary>
        /// Inner box events are re-raised on this control so handlers attached to the user control
        /// receive them.
        /// </summary>
        private void txtBox_MouseClick(object sender, MouseEventArgs e)
        {
            this.OnMouseClick(e);
        }

        private void txtBox_LostFocus(object sender, EventArgs e)
        {
            if (DataType.Equals(ExType.Money))
            {
                string _number = txtBox.Text.Trim();
                double _result;
                // Text that is no number (pasted, "..5") is left as it is instead of throwing.
                if (_number != "" && double.TryParse(_number, out _result))
                    txtBox.Text = _result == 0 ? "0" : _result.ToString(_DataFormat);
            }
        }

        private void txtBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.OnKeyUp(e);
        }

        private void txtBox_KeyDown(object sender, KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }

        private void txtBox_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }

        private void txtBox_DoubleClick(object sender, EventArgs e)
        {
            this.OnDoubleClick(e);
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool AcceptsReturn
        {
            get { return txtBox.AcceptsReturn; }
            set
            {
                txtBox.AcceptsReturn = value;
            }
        } // AcceptsReturn

        /// <summary>
        /// Gets or sets whether the TAB key is processed or moves the control focus.
        /// </summary>
        ///
        /// <value>Returns <b>true</b> if TAB key is processed or returns <b>false</b> if TAB is processed to move the control focus.</value>
        [System.ComponentModel.DefaultValue(false)]
        public bool AcceptsTab
        {
            get { return txtBox.AcceptsTab; }
            set { txtBox.AcceptsTab = value; }
        } // AcceptsTab

		/// <summary>
		/// Gets or sets the default value of TextBox control.
		/// <remarks>This feature is desinged for ORM and resetting text control to its default value.</remarks>
		/// </summary>
		public string DefaultValue
		{
			get { return _DefaultValue; }
			set { _DefaultValue = value; }
		} // DefaultValue

		/// <summary>
		/// Gets or sets whether the control is multi line or not.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
        public bool Multiline
        {
            get { return txtBox.Multiline; }
            set { txtBox.Multiline = value; }
        } // Multiline

		/// <summary>
		/// Gets the number of characters selected in the control.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(0)]
        public int SelectionLength
        {
            get { return txtBox.SelectionLength; }
            set { txtBox.SelectionLength = value; }
        } // SelectionLength

		/// <summary>
		/// Gets or sets the starting point of text selected in the control.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(0)]
        public int SelectionStart
        {
            get { return txtBox.SelectionStart; }
            set { txtBox.SelectionStart = value; }
        } // SelectionStart

		/// <summary>
		/// Gets or sets the selected text within the control.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue("")]
        public string SelectedText
        {
            get { return txtBox.SelectedText; }
            set { txtBox.SelectedText = value; }
        } // SelectedText

		/// <summary>
		/// Gets or sets the border type of the control.
		/// </summary>
		[System.ComponentModel.DefaultValue(BorderStyle.Fixed3D)]
        public System.Windows.Forms.BorderStyle BorderStyle
        {
            get { return txtBox.BorderStyle; }
            set { txtBox.BorderStyle = value; }
        } // BorderStyle

		/// <summary>
		/// Gets or sets a value indicating whether text in the text box is read-only.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
        public bool ReadOnly
        {
            get { return txtBox.ReadOnly; }
            set { txtBox.ReadOnly = value; }
        } //ReadOnly

		/// <summary>
		/// Gets or sets which scroll bars should appear in a multiline TextList control.
		/// </summary>
		[System.ComponentModel.DefaultValue(ScrollBars.None)]
        public ScrollBars ScrollBars
        {
            get { return txtBox.ScrollBars; }
            set { txtBox.ScrollBars = value; }
        } // ScrollBars

		/// <summary>
		/// Gets or sets how text is aligned in a TextBox control.
		/// </summary>
		[System.ComponentModel.DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment TextAlign
        {
            get { return txtBox.TextAlign; }
            set { txtBox.TextAlign = value; }
        } // TextAlign

		/// <summary>
		/// Gets or sets a value indicating whether a multiline text box control automatically wraps words 
		/// to the beginning of the next line when necessary.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
        public bool WordWrap
        {
            get { return txtBox.WordWrap; }
            set { txtBox.WordWrap = value; }
        } // WordWrap

		/// <summary>
		/// Gets or sets the current text in the TextBox.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
        public override string Text
        {
            get { return txtBox.Text; }
            set
            {
                string _text = value;
                // Only text assigned here is uppercased. Typed text is not, so GetValue applies
                // UCase again on read.
                if (_UCase) _text = _text.ToUpper();
                base.Text = _text;
                txtBox.Text = _text;
            }
        } // Text

        /// <summary>
        /// Gets or sets a value indicating whether the selected text in the text box control remains highlighted 
        /// when the control loses focus.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool HideSelection
        {
            get { return txtBox.HideSelection; }
            set { txtBox.HideSelection = value; }
        } // HideSelection

        /// <summary>
        /// Gets or sets the maximum number of characters the user can type into the text box control.
        /// </summary>
        [System.ComponentModel.DefaultValue(32767)]
        public int MaxLength
        {
            get { return txtBox.MaxLength; }
            set { txtBox.MaxLength = value; }
        } // MaxLength

        /// <summary>
        /// Gets or sets the character used to mask characters of a password in a single-line TextBox control.
        /// </summary>
        [System.ComponentModel.DefaultValue('\0')]
        public char PasswordChar
        {
            get { return txtBox.PasswordChar; }
            set { txtBox.PasswordChar = value; }
        } // PasswordChar

        /// <summary>
        /// Gets or sets a value indicating whether control's elements are aligned 
        /// to support locales using right-to-left fonts.
        /// </summary>
        [System.ComponentModel.DefaultValue(RightToLeft.Inherit)]
        public override RightToLeft RightToLeft
        {
            get { return base.RightToLeft; }
            set
            {
                base.RightToLeft = value;
                txtBox.RightToLeft = value;
            }
        } // RightToLeft

        /// <summary>
        /// Gets or sets the foreground color of control.
        /// </summary>
        public override System.Drawing.Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                base.ForeColor = value;
                txtBox.ForeColor = value;
            }
        } // ForeColor

		/// <summary>
		/// Gets the preferred height for a control.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
        public int PreferredHeight
        {
            get { return txtBox.PreferredHeight; }
        } // PreferredHeight

		/// <summary>
		/// Gets the length of text in the control.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(0)]
        public int TextLength
        {
            get { return txtBox.TextLength; }
        } // TextLength

        /// <summary>
        /// Gets or sets whether MoreButton must be shown.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool MoreButton
        {
            get { return _MoreButton; }
            set
            {
                _MoreButton = value;
                if (value && btnMore == null)
                {
                    this.SuspendLayout();
                    // Construct a new More Button.
                    this.btnMore = new DropDownButton();
                    this.btnMore.Name = "btnMore";
                    this.btnMore.Location = new System.Drawing.Point(2, 2);
                    this.btnMore.Size = new System.Drawing.Size(15, 17);
                    this.btnMore.Style = DropDownButton.ButtonStyle.More;
                    this.btnMore.TabStop = false;
                    this.btnMore.Click += new EventHandler(btnMore_Click);

                    // The inner box shifts right of the button and shrinks by its width plus 2 px.
                    txtBox.Width = this.Width - btnMore.Width - 2;
                    txtBox.Location = new System.Drawing.Point(btnMore.Right, 0);
                    // Multiline is forced on so OnResize stretches the inner box to the control
                    // height instead of snapping to PreferredHeight.
                    Multiline = true;

                    this.Controls.Add(this.btnMore);
                    this.ResumeLayout(false);

                    // Repaint so OnPaint draws the border around button and text.
                    this.Invalidate();
                } // if
                else
                    if (!value && btnMore != null)
                    {
                        this.SuspendLayout();
                        // Destruct More Button.
                        btnMore.Click -= new EventHandler(btnMore_Click);
                        this.Controls.Remove(this.btnMore);
                        btnMore.Dispose();
                        btnMore = null;

                        // Back to single line, so OnResize resumes snapping the height to
                        // PreferredHeight.
                        Multiline = false;
                        txtBox.Width = this.Width;
                        txtBox.Location = new System.Drawing.Point(0, 0);
                        this.ResumeLayout(false);
                    } // if
            } // set
        } // MoreButton

        /// <summary>
        /// Gets or sets whether the control is mandatory.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool Required
        {
            get { return _Required; }
            set
            {
                _Required = value;
                // For setting required/not required display.
                _promptProvider.MandatorySign = _promptProvider.MandatorySign;
            } // set
        } // Required

        /// <summary>
        /// Gets or sets the farsi word or phrase that prompts user in data entry.
        /// </summary>
        public string FarsiName
        {
            get { return _FarsiName; }
            set { _FarsiName = value; }
        } // FarsiName

        /// <summary>
        /// Gets or sets whether the control can be reseted by calling Reset() method.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool Resetable
        {
            get { return _Resetable; }
            set { _Resetable = value; }
        } // Resetable

        /// <summary>
        /// Gets or sets DataMember of the control.
        /// </summary>
        public string DataMember
        {
            get { return _DataMember; }
            set { _DataMember = value; }
        } // DataMember

        /// <summary>
        /// Initializes the control with a value.
        /// </summary>
        /// <param name="value">The value which control must be initialized with.</param>
        void IControl.SetValue(object value)
        {
            // value must be non-null. Pass DBNull.Value to clear the box.
            if (value.Equals(DBNull.Value))
            {
                txtBox.Text = String.Empty;
                return;
            }
            if (DataType.Equals(ExType.Money))
            {
                double _result = 0;
                // Unparsable money input clears the box instead of throwing. Zero shows as "0",
                // which a format such as "###,###" would blank.
                if (double.TryParse(value.ToString(), out _result))
                    txtBox.Text = _result == 0 ? "0" : _result.ToString(_DataFormat);
                else
                    txtBox.Text = String.Empty;
            }
            else
                txtBox.Text = value.ToString();
        } // SetValue

        /// <summary>
        /// Returns the control value.
        /// </summary>
        /// <returns>The value that control holds.</returns>
        object IControl.GetValue()
        {
            if (txtBox.Text == "")
                return DBNull.Value;

            string _result = "";

            // An unparsable money text returns "" rather than DBNull.
            if (DataType.Equals(ExType.Money))
            {
                double _Number = 0;
                if (double.TryParse(txtBox.Text, out _Number))
                {
                    // The "###,###" format turns zero into an empty string, so zero is returned as
                    // "0" explicitly to keep it apart from an empty field (the box shows it as "0").
                    if (_Number == 0)
                        _result = "0";
                    else
                        _result = _Number.ToString(_DataFormat);
                }
            }
            else
                if (_UCase)
                _result = txtBox.Text.ToUpper();
            else
                _result = txtBox.Text;

            return _result;
        } // GetValue

        /// <summary>
        /// Resets the the control value to its default value.
        /// </summary>
        void IControl.Reset()
        {
            txtBox.Text = _DefaultValue;
        } // Reset

        /// <summary>
        /// Gets or sets how the control is behaved when gets focus.
        /// </summary>
        public ControlFocusStyle FocusStyle
        {
            get { return _FocusStyle; }
            set { _FocusStyle = value; }
        } // FocusStyle

        /// <summary>
        /// Removes error message from ErrorProvider.
        /// </summary>
        public void ClearError()
        {
            Module.ClearErrorProviderMessage(this, ref _errProvider);
        } // ClearError

        /// <summary>
        /// Sets an error message in ErrorProvider.
        /// </summary>
        public void SetError(string message)
        {
            Module.SetErrorProviderMessage(this, ref _errProvider, message);
        } // SetError

        /// <summary>
        /// Gets or sets whether the control accepts input or not.
        /// </summary>
        bool IControl.EditLock
        {
            get { return txtBox.ReadOnly; }
            set
            {
                // Changing ReadOnly on a WinForms TextBox changes its back color, so the color is
                // saved and restored to keep the look unchanged.
                Color _backcolor = txtBox.BackColor;
                txtBox.ReadOnly = value;
                txtBox.BackColor = _backcolor;
                // btnMore exists whenever _MoreButton is true, because the MoreButton setter
                // creates it.
                if (_MoreButton)
                    btnMore.Enabled = !(value);
            } // set
        } // EditLock

        /// <summary>
        /// Selects the control.
        /// </summary>
        void IControl.Select()
        {
            // This is an explicit interface member, so this.Select() binds to Control.Select, not
            // back to itself.
            this.Select();
        }

        /// <summary>
        /// Gets or sets the language of keyboard when cursor focus this control.
        /// </summary>
        [System.ComponentModel.DefaultValue(KeyboardLanguages.Farsi)]
        public KeyboardLanguages Language
        {
            get { return _language; }
            set { _language = value; }
        } // Language

        void IControl.Focus()
        {
            // Binds to Control.Focus, not to this explicit member.
            this.Focus();
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool UCase
        {
            get { return _UCase; }
            set { _UCase = value; }
        }

        /// <summary>
        /// Gets or sets idea behind this, so the type of data requested can be validated and automaitacly be formatted later on.
        /// </summary>
        [System.ComponentModel.DefaultValue(ExType.General)]
        public ExType DataType
        {
            get { return _Type; }
            set
            {
                _Type = value;
                // Leaving Money clears any format, and entering Money with no format sets
                // "###,###". Setting DataType after DataFormat can therefore wipe or replace the
                // format, e.g. 1234567 shows as "1,234,567" and 1234.56 as "1,235".
                if (_Type != ExType.Money) _DataFormat = string.Empty;
                // The default applies only when no format is set, so a custom format given before
                // DataType = Money is kept.
                if (_Type == ExType.Money && string.IsNullOrEmpty(_DataFormat))
                    _DataFormat = "###,###";
            }
        }

        /// <summary>
        /// format of a special DataType like Money or DateTime.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string DataFormat
        {
            get { return _DataFormat; }
            set { _DataFormat = value; }
        } // DataFormat


        private void txtBox_GotFocus(object sender, System.EventArgs e)
        {
            // The keyboard language is switched on every focus, before the optional select-all.
            Module.SetKeyboardLanguage(_language);

            if (_FocusStyle == ControlFocusStyle.SelectAll)
                txtBox.SelectAll();

        } // txtBox_GotFocus
        /// <summary>
        /// Re-raises the inner box's TextChanged. The sender is the inner
        /// System.Windows.Forms.TextBox, not this control.
        /// </summary>
        private void txtBox_TextChanged(object sender, System.EventArgs e)
        {
            if (this.TextChanged != null)
                TextChanged(sender, e);
        } // txtBox_TextChanged

        #region " Windows Form Designer generated code "
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (btnMore != null)
            {
                // Only drawn while the More button exists: fill the area behind button and text
                // with the text box color, then a 1 px border around it.
                Pen _pen = new System.Drawing.Pen(Color.FromArgb(127, 157, 185), 1F);
                System.Drawing.SolidBrush backgroundBrush = new System.Drawing.SolidBrush(this.txtBox.BackColor);
                e.Graphics.FillRectangle(backgroundBrush, new Rectangle(1, 1, txtBox.Right - 1, this.Height - 2));
                e.Graphics.DrawRectangle(_pen, new Rectangle(0, 0, txtBox.Right, this.Height - 1));
                _pen.Dispose();
                backgroundBrush.Dispose();
            }
        } // OnPaint

        /// <summary>
        /// Shift+Space appends a fixed two-byte UTF-16 character at the end of the text, not at the
        /// caret, then moves the caret to the end. Returning true consumes the key so no ordinary
        /// space is typed.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Space | Keys.Shift))
            {
                System.Text.UnicodeEncoding _Unicode = new System.Text.UnicodeEncoding();
                byte[] _unicodebytes = new byte[] { 12, 32 }; //بایت ها به ترتیب رقم اشغال شده با فاصله خالی
                string _space = _Unicode.GetString(_unicodebytes, 0, 2);
                txtBox.Text = txtBox.Text + _space;
                txtBox.SelectionStart = txtBox.Text.Length;
                return true;
            } // if
            else
                if (keyData == Keys.Enter && !Multiline)
                {
                    // Call SelectNextControl method to set focus to the next control in tab order.
                    this.Parent.SelectNextControl(this, /*Forward*/true, /*Tab*/true,
                        /*NestedContainer*/false, /*Wrap*/true);
                }
            return base.ProcessCmdKey(ref msg, keyData);
        } // ProcessCmdKey

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        } // Dispose

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtBox
            // 
            this.txtBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBox.Location = new System.Drawing.Point(0, 0);
            this.txtBox.Name = "txtBox";
            this.txtBox.Size = new System.Drawing.Size(136, 20);
            this.txtBox.TabIndex = 0;
            this.txtBox.Resize += new System.EventHandler(this.txtBox_Resize);
            // 
            // TextBox
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.txtBox);
            this.Name = "TextBox";
            this.Size = new System.Drawing.Size(136, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
        } // InitializeComponent
        #endregion

        /// <summary>
        /// Gets PromptProvider control of Form.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PromptProvider PromptProvider
        {
            get { return _promptProvider; }
        } // PromptProvider

        /// <summary>
        /// Only typed characters are filtered. Text set through Text or SetValue is checked only in
        /// OnValidated. Control characters, including backspace and paste shortcuts, always pass.
        /// </summary>
        private void txtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Outside General, a digit of another script (the Farsi keyboard types Persian ones) is
            // taken as its ASCII digit, the only digits the conversions and checks below read.
            if (!DataType.Equals(ExType.General) && char.IsDigit(e.KeyChar))
                e.KeyChar = (char)('0' + (int)char.GetNumericValue(e.KeyChar));
            if (DataType.Equals(ExType.Int))
            {
                if (!(char.IsDigit(e.KeyChar)) && !(char.IsControl(e.KeyChar)))
                {
                    e.Handled = true;
                    SetError("error");
                }
            }
            if (DataType.Equals(ExType.Number) || DataType.Equals(ExType.Money))
            {
                // A '.' is refused once the text already holds one past position 0. Any other
                // non-numeric, non-control key is refused. char.IsNumber accepts more than ASCII
                // digits.
                if ((!(char.IsNumber(e.KeyChar)) && txtBox.Text.IndexOf('.') > 0 && e.KeyChar == '.') ||
                    (!(char.IsNumber(e.KeyChar)) && e.KeyChar != '.')
                    && !(char.IsControl(e.KeyChar)))
                {
                    e.Handled = true;
                    SetError("error");
                }
            } // if
            if (DataType.Equals(ExType.Time))
            {
                // Same rule as numbers, with ':' as the separator.
                if ((!(char.IsDigit(e.KeyChar)) && txtBox.Text.IndexOf(':') > 0 && e.KeyChar == ':') ||
                    (!(char.IsDigit(e.KeyChar)) && e.KeyChar != ':')
                    && !(char.IsControl(e.KeyChar)))
                {
                    e.Handled = true;
                    SetError("error");
                }
            } // if
            if (DataType.Equals(ExType.Date))
            {
                // A '/' is refused once the text already holds two slashes.
                if ((!(char.IsDigit(e.KeyChar)) && txtBox.Text.IndexOf('/') > 0 && txtBox.Text.Substring((txtBox.Text.IndexOf('/') + 1)).IndexOf('/') > 0 && e.KeyChar == '/') ||
                    (!(char.IsDigit(e.KeyChar)) && e.KeyChar != '/')
                    && !(char.IsControl(e.KeyChar)))
                {
                    e.Handled = true;
                    SetError("error");
                }
            }
            // Any accepted key clears the error left by an earlier rejected key.
            if (!e.Handled) ClearError();
        } // txtBox_KeyPress

        private void btnMore_Click(object sender, EventArgs e)
        {
            ShowExtendedTextBox();
        } // btnMore_Click

        private void ShowExtendedTextBox()
        {
            // The caption uses the prompt, falling back to Tag, so Tag must be set when the prompt
            // is empty. The dialog is modal.
            txtBox.Focus();

            // Show extended text box.
            TextBoxExForm ExTextBox = new TextBoxExForm(this,
               this.PromptProvider.Prompt == "" ? this.Tag.ToString() : this.PromptProvider.Prompt);
            ExTextBox.Changed += new EventHandler(ExText_Changed);
            ExTextBox.ShowDialog();
            ExTextBox.Dispose();
        } // ShowExtendedTextBox()

        private void ExText_Changed(object sender, EventArgs e)
        {
            // The sender is the pop-up's inner TextBox. Assigning through Text applies UCase, and
            // the result is trimmed.
            Text = ((TextBox)sender).Text.Trim();
            if (FocusStyle == ControlFocusStyle.NotSelectAll)
                txtBox.SelectionStart = 0;
        } // ExText_Changed

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A single-line control takes the inner box's preferred height. A multiline one
            // stretches the inner box to the control's height.
            if (!Multiline)
                this.Height = txtBox.PreferredHeight;
            else
                txtBox.Height = this.Height;
            // Invalidate children too so the custom border and inner box repaint together.
            this.Invalidate(true);
        } // OnResize

        protected override void OnValidated(EventArgs e)
        {
            bool _ErrorProvided = false;
            // Empty text skips all time and date normalisation and raises Validated.
            if (txtBox.Text != "")
            {
                #region " Time "
                if (DataType.Equals(ExType.Time))
                {
                    if (txtBox.Text.IndexOf(":") < 0 && int.TryParse(txtBox.Text, out _))
                    {
                        switch (txtBox.TextLength)
                        {
                            case 4:
                                // Digits only, 4 chars: "0930" becomes "09:30".
                                txtBox.Text = txtBox.Text.Substring(0, 2) + ":" + txtBox.Text.Substring(2, 2);
                                break;
                            case 3:
                                // Three digits: if the first two read above 24, the hour is one
                                // digit ("930" becomes "9:30"), otherwise two ("123" becomes
                                // "12:3", padded to "12:03" below).
                                if (int.Parse(txtBox.Text.Substring(0, 2)) > 24)
                                    txtBox.Text = txtBox.Text.Substring(0, 1) + ":" + txtBox.Text.Substring(1, 2);
                                else
                                {
                                    txtBox.Text = txtBox.Text.Substring(0, 2) + ":" +
                                                                txtBox.Text.Substring(2, 1);
                                }
                                break;
                            case 2:
                                // Two digits are taken as whole hours: "09" becomes "09:00".
                                txtBox.Text = txtBox.Text + ":00";
                                break;
                            case 1:
                                // One digit is an hour: "9" becomes "09:00".
                                txtBox.Text = txtBox.Text.PadLeft(2, '0') + ":00";
                                break;
                        } // switch
                    } // if

                    if (txtBox.Text.IndexOf(":") > 0)
                    {
                        switch (txtBox.TextLength)
                        {
                            case 5:
                                // Five chars with a colon must be HH:MM exactly, so "123:4" is
                                // flagged.
                                if (!(txtBox.Text.IndexOf(":") == 2))
                                {
                                    _ErrorProvided = true;
                                    SetError("error");
                                }
                                break;
                            case 4:
                                // Four chars: "12:3" becomes "12:03" and "9:30" becomes "09:30".
                                if (txtBox.Text.IndexOf(":") == 2)
                                    txtBox.Text = txtBox.Text.Substring(0, 3) + txtBox.Text.Substring(3, 1).PadLeft(2, '0');
                                if (txtBox.Text.IndexOf(":") == 1)
                                    txtBox.Text = txtBox.Text.PadLeft(5, '0');
                                break;
                            case 3:
                                // Three chars such as "9:5" become "09:5" and then "09:05".
                                txtBox.Text = txtBox.Text.PadLeft(4, '0');
                                txtBox.Text = txtBox.Text.Substring(0, 3) + txtBox.Text.Substring(3, 1).PadLeft(2, '0');
                                break;
                        } // switch
                    } // if

                    // Value Validation. Text still not HH:MM here ("123:4", ":30", pasted letters) is
                    // flagged, not parsed.
                    bool _hhmm = txtBox.TextLength == 5 && txtBox.Text.IndexOf(":") == 2 && int.TryParse(txtBox.Text.Remove(2, 1), out _);
                    if (!_hhmm)
                    {
                        _ErrorProvided = true;
                        SetError("error");
                    }
                    if (_hhmm && int.Parse(txtBox.Text.Substring(0, 2)) > 24)
                    {
                        _ErrorProvided = true;
                        SetError("مقدار عددي ساعت نبايد بيش از 24 باشد");
                    }
                    if (_hhmm && int.Parse(txtBox.Text.Substring(3, 2)) > 59)
                    {
                        _ErrorProvided = true;
                        SetError("مقدار عددي دقيقه نبايد بيش از 59 باشد");
                    }
                }
                #endregion
                #region " Date "
                int _DayOfCurrentMonth = 0, _CurrentMonth = 0, _CurrentYear = 0;
                if (DataType.Equals(ExType.Date))
                {
                    if (txtBox.Text.IndexOf("/") < 0 && int.TryParse(txtBox.Text, out _))
                    {
                        switch (txtBox.TextLength)
                        {
                            case 8:
                                // Eight digits split 4/2/2: "14020315" becomes "1402/03/15".
                                txtBox.Text = (txtBox.Text.Substring(0, 4) + "/" + txtBox.Text.Substring(4, 2) + "/" + txtBox.Text.Substring(6, 2));
                                break;
                            case 7:
                                // Seven digits: if digits 4-5 read above 12 the month is one digit
                                // ("1402315" becomes "1402/3/15"), otherwise the day is ("1402031"
                                // becomes "1402/03/1").
                                if (int.Parse(txtBox.Text.Substring(4, 2)) > 12)
                                    txtBox.Text = (txtBox.Text.Substring(0, 4) + "/" + txtBox.Text.Substring(4, 1) + "/" + txtBox.Text.Substring(5, 2));
                                else
                                {
                                    txtBox.Text = (txtBox.Text.Substring(0, 4) + "/" + txtBox.Text.Substring(4, 2) +
                                                       "/" + txtBox.Text.Substring(6, 1));
                                }
                                break;
                            case 6:
                                // Six digits: if digits 2-3 read above 12, or the text starts with 14
                                // (years 1400-1412), the split is 4/1/1 ("140231" becomes "1402/3/1"),
                                // otherwise 2/2/2 ("021203" becomes "02/12/03").
                                if (int.Parse(txtBox.Text.Substring(2, 2)) > 12 || txtBox.Text.StartsWith("14"))
                                    txtBox.Text = (txtBox.Text.Substring(0, 4) + "/" + txtBox.Text.Substring(4, 1) + "/" + txtBox.Text.Substring(5, 1));
                                else
                                {
                                    txtBox.Text = (txtBox.Text.Substring(0, 2) + "/" + txtBox.Text.Substring(2, 2) +
                                                       "/" + txtBox.Text.Substring(4, 2));
                                }
                                break;
                            case 5:
                                // Five digits: "02315" becomes "02/3/15" and "02031" becomes
                                // "02/03/1".
                                if (int.Parse(txtBox.Text.Substring(2, 2)) > 12)
                                    txtBox.Text = (txtBox.Text.Substring(0, 2) + "/" + txtBox.Text.Substring(2, 1) + "/" + txtBox.Text.Substring(3, 2));
                                else
                                {
                                    txtBox.Text = (txtBox.Text.Substring(0, 2) + "/" + txtBox.Text.Substring(2, 2) +
                                                       "/" + txtBox.Text.Substring(4, 1));
                                }
                                break;
                            case 4:
                                // Four digits split 2/1/1: "0231" becomes "02/3/1".
                                txtBox.Text = (txtBox.Text.Substring(0, 2) + "/" + txtBox.Text.Substring(2, 1) + "/" + txtBox.Text.Substring(3, 1));
                                break;
                        } // switch
                    } // if
                    #region " Validate Date "
                    // The slashed text goes to ValidateDate. The reads below take year, month and
                    // day from positions 0-3, 5-6 and 8-9, so ValidatedDate is expected as
                    // yyyy/MM/dd.
                    Infra.Common.Utils.ValidDateHolder _Date = Infra.Common.Utils.DateHelper.ValidateDate(txtBox.Text);
                    if (_Date.IsValid)
                    {
                        txtBox.Text = _Date.ValidatedDate;
                        _CurrentYear = int.Parse(txtBox.Text.Substring(0, 4));
                        _CurrentMonth = int.Parse(txtBox.Text.Substring(5, 2));
                        _DayOfCurrentMonth = int.Parse(txtBox.Text.Substring(8, 2));

                        // Solar month lengths: months 1-6 allow 31 days and 7-11 allow 30. Month
                        // 12 allows 30 in a leap year and 29 otherwise.
                        if (Infra.Common.Utils.DateHelper.IsLeapYear(_CurrentYear))
                        {
                            if (1 <= _CurrentMonth && _CurrentMonth <= 6)
                                if (_DayOfCurrentMonth > 31)
                                {
                                    _ErrorProvided = true;
                                    SetError("مقدار عددي روز نا معتبر است");
                                }
                            if (7 <= _CurrentMonth && _CurrentMonth <= 12)
                                if (_DayOfCurrentMonth > 30)
                                {
                                    _ErrorProvided = true;
                                    SetError("مقدار عددي روز نا معتبر است");
                                }
                        }
                        if (!Infra.Common.Utils.DateHelper.IsLeapYear(_CurrentYear))
                        {
                            if (1 <= _CurrentMonth && _CurrentMonth <= 6)
                                if (_DayOfCurrentMonth > 31)
                                {
                                    _ErrorProvided = true;
                                    SetError("مقدار عددي روز نا معتبر است");
                                }
                            if (7 <= _CurrentMonth && _CurrentMonth <= 11)
                                if (_DayOfCurrentMonth > 30)
                                {
                                    _ErrorProvided = true;
                                    SetError("مقدار عددي روز نا معتبر است");
                                }
                            if (_CurrentMonth == 12)
                                if (_DayOfCurrentMonth > 29)
                                {
                                    _ErrorProvided = true;
                                    SetError("مقدار عددي روز نا معتبر است");
                                }
                        }
                    }
                    else
                    {
                        _ErrorProvided = true;
                        SetError("ورودي نا معتبر است");
                    }
                    #endregion
                }
                #endregion
            }
            // On any error, Validated is not raised to subscribers and focus is pulled back to
            // this control once the focus change under way has ended.
            if (!_ErrorProvided) base.OnValidated(e);
            if (_ErrorProvided) this.BeginInvoke((MethodInvoker)delegate { this.Focus(); });
        } // OnValidated

        private void txtBox_Resize(object sender, EventArgs e)
        {
            // The outer size follows the inner box whenever the inner box resizes, unless the More
            // button takes the left of the control.
            if (btnMore == null) this.Size = txtBox.Size;
        } // txtBox_Resize

        bool IControl.Visible
        {
            // Forwards to Control.Visible. The explicit member is not called recursively.
            get => this.Visible;
            set => this.Visible = value;
        }
    }

    /// <summary>
    /// Modal editor for long text. It raises Changed only on accept, with its inner TextBox as
    /// sender.
    /// </summary>
    public class TextBoxExForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button buttReject;
        private System.Windows.Forms.Button buttAccept;
        private FENLEREN.Infra.UI.Controls.TextBox txtBoxEx;

        public event System.EventHandler Changed;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public TextBoxExForm(TextBox txtBox, string caption)
        {
            InitializeComponent();
            this.Text = caption;
            this.RightToLeft = txtBox.RightToLeft;

            // Only Text, Language, RightToLeft, ReadOnly and DataType are copied. DataFormat,
            // UCase and MaxLength are not, so Money gets the default "###,###".
            txtBoxEx.Text = txtBox.Text;
            txtBoxEx.Language = txtBox.Language;
            txtBoxEx.RightToLeft = txtBox.RightToLeft;
            txtBoxEx.ReadOnly = txtBox.ReadOnly;
            txtBoxEx.DataType = txtBox.DataType;
            txtBoxEx.SelectionStart = 0;

            AdjustPosition(txtBox);
        } // TextBoxExForm

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        } // Dispose

        private void AdjustPosition(TextBox txtBox)
        {
            // Places the form's top-right corner at the control's bottom-right in screen
            // coordinates. Right and Bottom are parent-client coordinates, hence
            // Parent.PointToScreen.
            System.Drawing.Rectangle ParentScreen = System.Windows.Forms.Screen.GetBounds(txtBox);
            System.Drawing.Point bottomRight = new Point(txtBox.Right, txtBox.Bottom);
            bottomRight = txtBox.Parent.PointToScreen(bottomRight);

            this.Location = new Point(bottomRight.X - this.Width, bottomRight.Y);

            if (Location.X < ParentScreen.X) this.Left = ParentScreen.X;
            if (Location.Y < ParentScreen.Y) this.Top = ParentScreen.Y;
            // If the form would run past the screen bottom, it opens above the control instead.
            if (this.Bottom > ParentScreen.Bottom) this.Top = (bottomRight.Y - txtBox.Height - this.Height);
            if (this.Right > ParentScreen.Right) this.Left = (ParentScreen.Right - this.Width);
        } // AdjustPosition

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttReject = new System.Windows.Forms.Button();
            this.buttAccept = new System.Windows.Forms.Button();
            this.txtBoxEx = new FENLEREN.Infra.UI.Controls.TextBox();
            this.SuspendLayout();
            // 
            // buttReject
            // 
            this.buttReject.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttReject.BackColor = System.Drawing.Color.FromArgb(0, 236, 233, 216);
            this.buttReject.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttReject.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
            this.buttReject.ImageIndex = 0;
            this.buttReject.ImageList = null;
            this.buttReject.Location = new System.Drawing.Point(78, 104);
            this.buttReject.Name = "buttReject";
            this.buttReject.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.buttReject.Size = new System.Drawing.Size(69, 26);
            this.buttReject.TabIndex = 2;
            this.buttReject.Text = "انصراف";
            this.buttReject.Click += new System.EventHandler(this.buttReject_Click);
            // 
            // buttAccept
            // 
            this.buttAccept.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttAccept.BackColor = System.Drawing.Color.FromArgb(0, 236, 233, 216);
            this.buttAccept.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
            this.buttAccept.ImageIndex = 0;
            this.buttAccept.ImageList = null;
            this.buttAccept.Location = new System.Drawing.Point(180, 104);
            this.buttAccept.Name = "buttAccept";
            this.buttAccept.Size = new System.Drawing.Size(69, 26);
            this.buttAccept.TabIndex = 1;
            this.buttAccept.Text = "تائيد";
            this.buttAccept.Click += new System.EventHandler(this.buttAccept_Click);
            // 
            // txtBoxEx
            // 
            this.txtBoxEx.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBoxEx.BackColor = System.Drawing.SystemColors.Control;
            this.txtBoxEx.DataMember = "";
            this.txtBoxEx.DefaultValue = "";
            this.txtBoxEx.FarsiName = "";
            this.txtBoxEx.FocusStyle = FENLEREN.Infra.UI.ControlFocusStyle.NotSelectAll;
            this.txtBoxEx.Location = new System.Drawing.Point(10, 8);
            this.txtBoxEx.Multiline = true;
            this.txtBoxEx.Name = "txtBoxEx";
            this.txtBoxEx.PromptProvider.MandatorySign = true;
            this.txtBoxEx.PromptProvider.OffsetCorner = FENLEREN.Infra.UI.Controls.OffsetPointStyle.BottomRight;
            this.txtBoxEx.PromptProvider.OffsetX = 10;
            this.txtBoxEx.PromptProvider.OffsetY = 3;
            this.txtBoxEx.PromptProvider.Prompt = "";
            this.txtBoxEx.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtBoxEx.Size = new System.Drawing.Size(310, 84);
            this.txtBoxEx.TabIndex = 0;
            // 
            // TextBoxExForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(330, 140);
            this.Controls.Add(this.txtBoxEx);
            this.Controls.Add(this.buttReject);
            this.Controls.Add(this.buttAccept);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(338, 166);
            this.Name = "TextBoxExForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);
        } // InitializeComponent

        private void buttAccept_Click(object sender, EventArgs e)
        {
            // Changed must have a subscriber before the form is shown. The sender must be txtBoxEx
            // because the handler casts it to TextBox.
            this.Changed(txtBoxEx, e);
            this.Close();
        } // buttAccept_Click

        private void buttReject_Click(object sender, EventArgs e)
        {
            // Closing without raising Changed leaves the original text untouched.
            this.Close();
        } // buttReject_Click
    }
}
