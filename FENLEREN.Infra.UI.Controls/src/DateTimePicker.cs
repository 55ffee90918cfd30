/*
 * Provides a date field made of a masked date text box, an optional masked hh:mm time box and a
 * drop-down button that opens a DateTimePickerForm calendar, and exposes it through IControl for
 * form binding. Typing, the space key, the calendar, SetValue, GregorianValue and Reset all end in
 * the Value setter. That setter parses through DateHelper, updates _CurrentDate, rewrites both
 * text boxes and raises Changed. _Value holds the date text, while _CurrentDate holds the parsed
 * date plus m_Hour and m_Minute when the time box is enabled. SolarValue chooses whether IControl
 * exchanges the date text or the DateTime.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FENLEREN.Infra.Common.Utils;
using System.ComponentModel;

namespace FENLEREN.Infra.UI.Controls
{
	[ToolboxBitmap(typeof(System.Windows.Forms.DateTimePicker))]
	public class DateTimePicker : UserControl, IControl
	{
		private bool _Required;
		private string _FarsiName;
		private bool _Resetable;
		private string _DataMember;
		private ControlFocusStyle _FocusStyle;
		private ErrorProvider _errProvider;
		private KeyboardLanguages _Language;
		private bool _EditLock;
		private PromptProvider _promptProvider;
		/// <summary>
		/// The parsed date, carrying the time when the time box is on, that GregorianValue and
		/// non-solar GetValue return; it is still set to today or the default when _Value is empty.
		/// </summary>
		private DateTime _CurrentDate;
		private string _DefaultValue;
		private string _Value;
		/// <summary>
		/// m_Hour and m_Minute hold the time apart from the date, and TimeChanged merges them into
		/// _CurrentDate. The public field backs TimeControlEnable, which shows the time box.
		/// </summary>
		private int m_Hour; private int m_Minute; [Category("Time"), DefaultValue(false), DesignOnly(true)] public bool m_TimeControlEnable = false;
		private MaskTextBox txtDate;
		private DropDownButton btnDropdown;
		private MaskTextBox txtTime;
		public event EventHandler Changed;
		/// <summary>
		/// Starts true, but the constructor turns it off after its first Value assignment, so a new
		/// control exchanges DateTime values through IControl unless SolarValue is set again.
		/// </summary>
		private bool solarValue = true;
		private IContainer components = null;
		#region Constructors

		public DateTimePicker()
		{
			InitializeComponent();
			_promptProvider = new PromptProvider(this);
			_Required = false;
			_FarsiName = "";
			_Resetable = true;
			_DataMember = "";
			_FocusStyle = ControlFocusStyle.SelectAll;
			_Language = KeyboardLanguages.Persian;
			// The default is today's date as DateHelper text, and the time is taken from the
			// clock, so TimeValue starts at the current hour and minute.
			_DefaultValue = DateHelper.ToShortDateString(DateTime.Today);
			m_Hour = DateTime.Now.Hour;
			m_Minute = DateTime.Now.Minute;
			Value = _DefaultValue;
			this.solarValue = false;
			RightToLeft = RightToLeft.No;
		}

		#endregion

		#region Properties

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]

		public PromptProvider PromptProvider
		{
			get { return _promptProvider; }
		}
		protected virtual void OnChanged(EventArgs e)
		{
			if (Changed != null)
				Changed(this, e);
		}
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]

		public string Value
		{
			get
			{
				return _Value;
			}
			set
			{
				// Runs only when the trimmed text differs from _Value or, with the time box on,
				// when that box shows something other than TimeValue. The same check stops the
				// re-entry when writing txtDate.Text below fires txtDate_TextChanged and it hands
				// back the same text.
				if (value.Trim() != _Value || (TimeControlEnable && txtTime.Text!=TimeValue))
				{
					_Value = value.Trim();
					// An empty value keeps _Value empty, so GetValue returns DBNull, but
					// _CurrentDate still gets today or the parsed default.
					if (_Value == "")
						if (_DefaultValue == "")
						{
							_CurrentDate = DateTime.Today;
							TimeChanged();
						}
						else if (DateHelper.IsValidDate(_DefaultValue))
						{
							_CurrentDate = DateHelper.Parse(_DefaultValue);
							TimeChanged();
						}
						else
							throw new Exception("Invalid Date format.");
					else if (DateHelper.IsValidDate(_Value))
					{
						_CurrentDate = DateHelper.Parse(_Value);
						TimeChanged();
					}
					else
						throw new Exception("Invalid Date format.");

					// Both boxes are rewritten before Changed is raised, so handlers see the date
					// text and the hh:mm time already updated.
					txtDate.Text = _Value;
					txtTime.Text = TimeValue;
					OnChanged(new EventArgs());
				}
			}
		}
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]

		public string DefaultValue
		{
			get
			{
				return _DefaultValue;
			}
			set
			{
				// No default (null) is kept as "", which Value and Reset take as an empty date.
				_DefaultValue = value == null ? "" : value;
			}
		}

		#endregion

		protected override void OnGotFocus(EventArgs e)
		{

			// Switches the keyboard to _Language and, with the SelectAll focus style, selects the
			// whole date so typing replaces it.
			Module.SetKeyboardLanguage(_Language);
			if (_FocusStyle == ControlFocusStyle.SelectAll)
				txtDate.SelectAll();

			base.OnGotFocus(e);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{

			// Enter moves focus to the next tab-stop control in the parent, wrapping at the end,
			// and the key is still passed on to the base handler.
			if (keyData == Keys.Return)
			{				
				this.Parent.SelectNextControl(this, true, true, false, true);
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		/// <summary>
		/// Opens the calendar non-modally at the control's screen position. It appears 20 pixels
		/// below, or 178 above when the top is within 195 pixels of the screen bottom, and is
		/// shifted 245 pixels left when within 260 of the right edge. For example, on a screen 1024
		/// wide x = 900 exceeds 764, so the form opens at x = 655.
		/// </summary>
		private void ShowCalendar()
		{
			DateTimePickerForm calendar = new DateTimePickerForm();
			Rectangle rect = Screen.GetBounds(this.Parent);
			int ScreenHeight = rect.Height;
			int ScreenWidth = rect.Width;
			int x = this.Parent.PointToScreen(this.Location).X;
			int y = this.Parent.PointToScreen(this.Location).Y;
			if (y < ScreenHeight - 195)
			{
				if (x > ScreenWidth - 260)
				{
					calendar.Location = new Point(x + 15 - 260, y + 20);
				}
				else
					calendar.Location = new Point(x, y + 20);
			}
			else
			{
				if (x > ScreenWidth - 260)
				{
					calendar.Location = new Point(x + 15 - 260, y - 178);
				}
				else
					calendar.Location = new Point(x, y - 178);
			}
			calendar.Value = _CurrentDate;
			calendar.Show();
			// Each change in the open calendar is pushed into Value at once; Calendar_Closed
			// detaches both handlers.
			calendar.Changed += new EventHandler(Calendar_Changed);
			calendar.Closed += new EventHandler(Calendar_Closed);
		}

		private void Calendar_Changed(object sender, EventArgs e)
		{
			DateTimePickerForm calendar = (DateTimePickerForm)sender;
			Value = DateHelper.ToShortDateString(calendar.Value);
		}
		private void Calendar_Closed(object sender, EventArgs e)
		{
			DateTimePickerForm calendar = (DateTimePickerForm)sender;
			// A new delegate for the same method on the same instance compares equal, so these
			// removals detach the handlers added in ShowCalendar.
			calendar.Changed -= new EventHandler(Calendar_Changed);
			calendar.Closed -= new EventHandler(Calendar_Closed);
		}
		private void btnDropdown_Click(object sender, EventArgs e)
		{
			ShowCalendar();
		}

		private void txtDate_TextChanged(object sender, EventArgs e)
		{
			// Empty text or a valid date is committed at once, a partly typed date leaves Value as
			// it was, and a box with only prompts and literals clears it. base.OnTextChanged
			// raises the control's own TextChanged for every edit.
			if (txtDate.Text.Trim() == "" || DateHelper.IsValidDate(txtDate.Text))
				Value = txtDate.Text;
			else if (txtDate.TextExcludePromptAndLiterals == "")
				Value = "";
			base.OnTextChanged(e);
		}

		private void txtDate_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Space fills in today's date. Other keys are swallowed unless they are '/', digits or
			// control keys such as Backspace.
			if (e.KeyChar == ' ')
			{				
				Value = DateHelper.ToShortDateString(DateTime.Today);
				e.Handled = true;
			}
			else if (e.KeyChar != '/' && !Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
				e.Handled = true;
		}
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int SelectionStart
		{
			get { return txtDate.SelectionStart; }
			set { txtDate.SelectionStart = value; }
		}

		#region IControl Members


		public bool Required
		{
			get { return _Required; }
			// Assigning MandatorySign to itself runs the prompt provider's setter again after
			// Required changes.
			set { _Required = value; _promptProvider.MandatorySign = _promptProvider.MandatorySign; }
		}

		void IControl.ClearError()
		{
			Module.ClearErrorProviderMessage(this, ref _errProvider);
		}
		object IControl.GetValue()
		{
			// Empty text gives DBNull in both modes. Otherwise solar mode returns the date text
			// and the other mode returns _CurrentDate.
			if (this.solarValue)
			{
				if (_Value == "")
					return DBNull.Value;
				return _Value;
			}
			else
			{
				if (_Value == "")
					return DBNull.Value;
				return this.GregorianValue;
			}
		}

		public bool Resetable
		{
			get { return _Resetable; }
			set { _Resetable = value; }
		}

		void IControl.Reset()
		{
			// With a non-empty default the time is reset to now first, so the TimeChanged call
			// inside Value rebuilds _CurrentDate with the current hour and minute. An empty
			// default clears the date and keeps the last time.
			if (_DefaultValue != "" && _DefaultValue != null)
			{
				m_Hour = DateTime.Now.Hour;
				m_Minute = DateTime.Now.Minute;
			}
			Value = _DefaultValue;
		}

		void IControl.SetValue(object value)
		{			
			// Solar mode takes the date as text and throws on invalid text. The other mode
			// converts to DateTime, and anything Convert.ToDateTime rejects becomes
			// DateTime.MinValue, which GregorianValue turns into an empty date with time 00:00.
			if (this.solarValue)
			{
				if (value == null || value.Equals(DBNull.Value))
					Value = "";
				else if (DateHelper.IsValidDate(value.ToString()))
					Value = value.ToString();
				else
					throw new Exception("Invalid Date Format");
			}
			else
			{
				if (value == null || value.Equals(DBNull.Value))
				{
					Value = "";
				}
				else
				{
					try
					{
						GregorianValue = Convert.ToDateTime(value);
					}
					catch
					{
						GregorianValue = DateTime.MinValue;
					}
				}
			}
			
		}

		public string FarsiName
		{
			get { return _FarsiName; }
			set { _FarsiName = value; }
		}

		void IControl.Select()
		{
			this.Select();
		}

		void IControl.SetError(string message)
		{
			Module.SetErrorProviderMessage(this, ref _errProvider, message);
		}


		protected virtual void txtDate_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// With no entered characters the value is cleared. Otherwise DateHelper.ValidateDate
			// decides, and its ValidatedDate text is what gets committed.
			string text = txtDate.TextExcludePromptAndLiterals.Trim();
			if (text == "")
				Value = text;
			else
			{
				text = txtDate.Text.Trim();
				ValidDateHolder valid = DateHelper.ValidateDate(text);
				if (valid.IsValid)
					Value = valid.ValidatedDate;
				else
				{
					((IControl)this).SetError("تاریخ وارد شده معتبر نمیباشد");
					// Cancelling keeps focus in the date box while the error is shown beside the
					// control.
					e.Cancel = true;
				}
			}
			if (!e.Cancel)
				((IControl)this).ClearError();
		}

		private void txtDate_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape puts back the text of the last committed Value and F4 opens the calendar;
			// neither key reaches the control's own KeyDown handlers.
			if (e.KeyData == Keys.Escape)
			{
				txtDate.Text = Value;
			}
			else if (e.KeyData == Keys.F4)
			{
				ShowCalendar();
			}
			else
				base.OnKeyDown(e);
		}

		public string DataMember
		{
			get { return _DataMember; }
			set { _DataMember = value; }
		}

		bool IControl.EditLock
		{
			get
			{
				return _EditLock;
			}
			set
			{
				_EditLock = value;
				// The back colour is read before ReadOnly changes and written back to both boxes,
				// so locking leaves their colour as it was. The calendar button is disabled while
				// locked.
				Color color = txtDate.BackColor;
				txtDate.ReadOnly = value;
				txtDate.BackColor = color;
                txtTime.ReadOnly = value;
                txtTime.BackColor =color;
				btnDropdown.Enabled = !value;
			}
		}

		public ControlFocusStyle FocusStyle
		{
			get { return _FocusStyle; }
			set { _FocusStyle = value; }
		}

		KeyboardLanguages IControl.Language
		{
			get
			{
				return _Language;
			}
			set
			{
				_Language = value;
			}
		}

		void IControl.Focus()
		{
			this.Focus();
		}
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]

		public DateTime GregorianValue
		{
			get
			{
				return _CurrentDate;
			}
			set
			{
				// DateTime.MinValue stands for no date: it zeroes the time and clears Value. Hour
				// and minute are set before Value so the merge inside the Value setter uses the
				// new time; for example, 14:05 is carried onto the given day.
				if (value == DateTime.MinValue)
				{
					m_Hour = 0;
					m_Minute = 0;
					Value = "";
				}
				else
				{
					m_Hour = value.Hour;
					m_Minute = value.Minute;
					Value = DateHelper.ToShortDateString(value);
				}
			}
		}

		public bool SolarValue
		{
			get
			{
				return solarValue;
			}
			set
			{
				solarValue = value;
			}
		}

		public override RightToLeft RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			set
			{
				// The argument is ignored, so the control always stays left-to-right.
				base.RightToLeft = RightToLeft.No;
			}
		}
		/// <summary>
		/// This and the following Mask Behavior properties pass straight through to the date text
		/// box.
		/// </summary>
		[
		Category("Mask Behavior")
		]

		public MaskFormat TextMaskFormat
		{
			get { return txtDate.TextMaskFormat; }
			set { txtDate.TextMaskFormat = value; }
		}

		[
		Category("Mask Behavior")
		]

		public bool HidePromptOnLeave
		{
			get { return txtDate.HidePromptOnLeave; }
			set { txtDate.HidePromptOnLeave = value; }
		}

		[
		Category("Mask Behavior")
		]

		public MaskFormat CutCopyMaskFormat
		{
			get { return txtDate.CutCopyMaskFormat; }
			set { txtDate.CutCopyMaskFormat = value; }
		}

		[
		Category("Mask Behavior")
		]

		public string Mask
		{
			get { return txtDate.Mask; }
			set { txtDate.Mask = value; }
		}

		[
		Category("Mask Behavior")
		]

		public char PromptChar
		{
			get { return txtDate.PromptChar; }
			set { txtDate.PromptChar = value; }
		}

		[
		Category("Mask Behavior")
		]

		public bool RejectInputOnFirstFailure
		{
			get { return txtDate.RejectInputOnFirstFailure; }
			set { txtDate.RejectInputOnFirstFailure = value; }
		}

		[
		Category("Mask Behavior")
		]

		public bool ResetOnPrompt
		{
			get { return txtDate.ResetOnPrompt; }
			set { txtDate.ResetOnPrompt = value; }
		}

		[
		Category("Mask Behavior")

		]

		public bool ResetOnSpace
		{
			get { return txtDate.ResetOnSpace; }
			set { txtDate.ResetOnSpace = value; }
		}
		[
		Category("Mask Behavior")
		]

		public InsertKeyMode InsertKeyMode
		{
			get { return txtDate.InsertKeyMode; }
			set { txtDate.InsertKeyMode = value; }
		}

		[
		Category("Mask Behavior")
		]

		public bool SkipLiterals
		{
			get { return txtDate.SkipLiterals; }
			set { txtDate.SkipLiterals = value; }
		}

		[
		Category("Mask Behavior")
		]

		public bool AsciiOnly
		{
			get { return txtDate.AsciiOnly; }
			set { txtDate.AsciiOnly = value; }
		}

		[
		Category("Mask Behavior")
		]

		public bool AllowPromptAsInput
		{
			get { return txtDate.AllowPromptAsInput; }
			set { txtDate.AllowPromptAsInput = value; }
		}

		[
		Category("Mask Behavior")
		]

		public bool BeepOnError
		{
			get { return txtDate.BeepOnError; }
			set { txtDate.BeepOnError = value; }
		}

		private void txtDate_GotFocus(object sender, EventArgs e)
		{
			// Puts the caret at the start, so overwrite typing begins with the first digit.
			txtDate.SelectionStart = 0;
		}
		/// <summary>
		/// Space sets the time to now. Digits are checked by caret position so hours stay below 24
		/// and the minute tens below 6. The first hour digit must be 0 to 2, and a 2 is refused
		/// when the second digit is 4 to 9. After a 2 the second hour digit must be 0 to 3. At
		/// position 2 or 3, around the colon, the digit must be 0 to 5. A refused digit is replaced
		/// by the null character, and non-digits are left to the mask.
		/// </summary>
		private void txtTime_KeyPress(object sender, KeyPressEventArgs e)
		{
			MaskTextBox msk = (MaskTextBox)sender;
			if (e.KeyChar == ' ')
			{
				m_Hour = DateTime.Now.Hour;
				m_Minute = DateTime.Now.Minute;
				TimeChanged();
				txtTime.Text = TimeValue;
				e.Handled = true;
			}
			else
			{
				if (!Char.IsDigit(e.KeyChar)) return;
				if (msk.SelectionStart == 0)
				{
					if (int.Parse(e.KeyChar.ToString()) > 2)
						e.KeyChar = (char)0;
					else if (int.Parse(e.KeyChar.ToString()) == 2 && msk.Text[1] > '3' && msk.Text[1] <= '9')
						e.KeyChar = (char)0;
				}
				else if (msk.SelectionStart == 1)
				{
					if (msk.Text[0] == '2' && int.Parse(e.KeyChar.ToString()) > 3)
						e.KeyChar = (char)0;
				}
				else if (msk.SelectionStart == 2 || msk.SelectionStart == 3)
				{
					if (int.Parse(e.KeyChar.ToString()) > 5)
						e.KeyChar = (char)0;
				}
			}
		}

		private void txtTime_Validated(object sender, EventArgs e)
		{			
			// The text is split as "hh:mm", for example "08:30" becomes hour 8 and minute 30. A time
			// the field does not hold whole (cleared, partly erased, past 23:59) keeps the last one,
			// which the field shows again.
			int hour, minute;
			if (int.TryParse(txtTime.Text.Split(':')[0], out hour) && int.TryParse(txtTime.Text.Split(':')[1], out minute) && hour < 24 && minute < 60)
			{
				m_Hour = hour;
				m_Minute = minute;
			}
			// Writing TimeValue back gives the box two-digit hh:mm again, and TimeChanged merges
			// the kept time into _CurrentDate; Changed is not raised for a time-only edit.
			txtTime.Text = TimeValue;
			TimeChanged();
		}

		private void TimeChanged()
		{
			if (!TimeControlEnable) return;
			// Rebuilds _CurrentDate from its own short date text plus TimeValue, so hour 9 and
			// minute 5 give that day at 09:05. With the time box off, _CurrentDate keeps the time
			// it was parsed with.
			_CurrentDate =  DateTime.Parse(_CurrentDate.ToShortDateString()+" "+TimeValue);
		}

		/// <summary>
		/// Setting Hour or Minute updates _CurrentDate at once but leaves the time box text until
		/// the next Value change or time validation.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Hour
		{
			set
			{
				m_Hour = value;
				TimeChanged();
			}
			get { return m_Hour; }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Minute
		{
			set
			{
				m_Minute = value;
				TimeChanged();
			}
			get { return m_Minute; }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string TimeValue
		{
			// Each part is padded to two digits; for example, hour 7 and minute 5 give "07:05".
			get { return string.Format("{0}:{1}", m_Hour.ToString("00"), m_Minute.ToString("00")); }
		}
		public bool TimeControlEnable
		{
			set
			{
				m_TimeControlEnable = value;
				// Widths change here only in the designer. At run time OnPaint shows or hides the
				// time box and sizes the date box from the current width.
				if (DesignMode)
				{
					if (m_TimeControlEnable)
						this.Width = txtDate.Width + txtTime.Width + btnDropdown.Width + 9;
					else if (txtTime.Visible)
						this.Width = txtDate.Width + btnDropdown.Width + 5;					
					this.Invalidate(true);
				}
			}
			get { return m_TimeControlEnable; }
		}

		bool IControl.Visible
		{
			get { return this.Visible; }
			set { this.Visible = value; }
		}

		#endregion
		private void SetControlSize()
		{			
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The layout is derived again on each paint. With the designed width 141 and a 15-wide
			// button, the date box is 141 - 20 = 121 wide without time and 141 - (37 + 15 + 9) =
			// 80 with it.
			txtTime.Visible = m_TimeControlEnable;
			if (!m_TimeControlEnable)
				txtDate.Width = this.Width - (btnDropdown.Width + 5);
			else
				txtDate.Width = this.Width -(txtTime.Width+btnDropdown.Width+9);

			Pen linePen = new Pen(Color.FromArgb(127, 157, 185), 1);
			SolidBrush lineBrush = new SolidBrush(txtDate.BackColor);
			// The date area, which also covers the button at its left, is filled with the date
			// box's back colour and framed; the time box gets its own frame.
			e.Graphics.FillRectangle(lineBrush, 0, 0, txtDate.Right+1, this.Height-1);
			e.Graphics.DrawRectangle(linePen, 0, 0, txtDate.Right+1, this.Height-1);
			if (m_TimeControlEnable)
			{
				e.Graphics.FillRectangle(lineBrush, txtTime.Left, 0, txtTime.Width+1, this.Height - 1);
				e.Graphics.DrawRectangle(linePen, txtTime.Left-1, 0, txtTime.Width+1, this.Height - 1);
			}
			linePen.Dispose();
			lineBrush.Dispose();

		}
		private void DateTimePicker_Resize(object sender, EventArgs e)
		{			
			// Height is held at 21 whatever size is requested, so only the width can change.
			this.Height = 21;
			this.Invalidate(true);
		}

		private void DateTimePicker_Load(object sender, EventArgs e)
		{
			if (DesignMode) SetControlSize();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Places the date box (mask 1000/00/00) to the right of the drop-down button and adds the
		/// time box (mask 00:00), hidden until OnPaint shows it for TimeControlEnable. Both boxes
		/// type in overwrite mode, and the button is not a tab stop.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtTime = new MaskTextBox();
			this.btnDropdown = new DropDownButton();
			this.txtDate = new MaskTextBox();
			this.SuspendLayout();
			// 
			// txtTime
			// 
			this.txtTime.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.txtTime.BackColor = SystemColors.Window;
			this.txtTime.BorderStyle = BorderStyle.None;
			this.txtTime.DataMember = "";
			this.txtTime.DefaultValue = null;
			this.txtTime.EditLock = false;
			this.txtTime.FarsiName = "";
			this.txtTime.FocusStyle = ControlFocusStyle.None;
			this.txtTime.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.txtTime.InsertKeyMode = InsertKeyMode.Overwrite;
			this.txtTime.Language = KeyboardLanguages.Persian;
			this.txtTime.Location = new Point(102, 2);
			this.txtTime.Mask = "00:00";
			this.txtTime.Name = "txtTime";
			this.txtTime.Size = new Size(37, 14);
			this.txtTime.TabIndex = 7;
			this.txtTime.TextAlign = HorizontalAlignment.Center;
			this.txtTime.TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
			this.txtTime.Visible = false;
			this.txtTime.KeyPress += new KeyPressEventHandler(this.txtTime_KeyPress);
			this.txtTime.Validated += new EventHandler(this.txtTime_Validated);
			// 
			// btnDropdown
			// 
			this.btnDropdown.Location = new Point(2, 2);
			this.btnDropdown.Name = "btnDropdown";
			this.btnDropdown.Size = new Size(15, 17);
			this.btnDropdown.TabIndex = 6;
			this.btnDropdown.TabStop = false;
			this.btnDropdown.Click += new EventHandler(this.btnDropdown_Click);
			// 
			// txtDate
			// 
			this.txtDate.BackColor = SystemColors.Window;
			this.txtDate.BorderStyle = BorderStyle.None;
			this.txtDate.DataMember = "";
			this.txtDate.DefaultValue = null;
			this.txtDate.EditLock = false;
			this.txtDate.FarsiName = "";
			this.txtDate.FocusStyle = ControlFocusStyle.None;
			this.txtDate.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.txtDate.InsertKeyMode = InsertKeyMode.Overwrite;
			this.txtDate.Language = KeyboardLanguages.Persian;
			this.txtDate.Location = new Point(18, 2);
			this.txtDate.Mask = "1000/00/00";
			this.txtDate.Name = "txtDate";
			this.txtDate.Size = new Size(80, 14);
			this.txtDate.TabIndex = 4;
			this.txtDate.TextChanged += new EventHandler(this.txtDate_TextChanged);
			this.txtDate.GotFocus += new EventHandler(this.txtDate_GotFocus);
			this.txtDate.KeyDown += new KeyEventHandler(this.txtDate_KeyDown);
			this.txtDate.KeyPress += new KeyPressEventHandler(this.txtDate_KeyPress);
			this.txtDate.Validating += new CancelEventHandler(this.txtDate_Validating);
			// 
			// DateTimePicker
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.BackColor = SystemColors.Control;
			this.Controls.Add(this.txtTime);
			this.Controls.Add(this.btnDropdown);
			this.Controls.Add(this.txtDate);
			this.Name = "DateTimePicker";
			this.Size = new Size(141, 21);
			this.Load += new EventHandler(this.DateTimePicker_Load);
			this.Resize += new EventHandler(this.DateTimePicker_Resize);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
