/*
 * Wraps two standard WinForms date pickers, one for the date and one for an up-down time, as an
 * IControl field. _Value marks whether the field holds anything: null means empty and GetValue
 * returns DBNull. Otherwise GetValue joins the date of dtDate with the time of dtTime. SetValue,
 * Reset and date changes in dtDate set _Value. TimeControlEnable, the Load handler and
 * OnSizeChanged show or hide dtTime, place it right after dtDate and keep the width at least 188
 * pixels with time, or 100 without.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Data;
using System.Windows.Forms;



namespace FENLEREN.Infra.UI.Controls
{
	public class GregorianDateTimePicker  : UserControl, IControl
	{
		#region Properties

		bool m_Required;
		string m_FarsiName;
		bool m_Resetable;
		bool m_MoreButton;
		string m_DataMember;
		ControlFocusStyle m_FocusStyle;
		ExType m_Type;
		string m_DataFormat;
		ErrorProvider m_errProvider;
		KeyboardLanguages m_language;
		PromptProvider m_promptProvider;
		DateTime m_DefaultValue;
		/// <summary>
		/// Null marks an empty field; any other content only tells GetValue to read the pickers.
		/// </summary>
		object _Value;
        private bool m_TimeControlEnable = false;
		private System.Windows.Forms.DateTimePicker dtDate;
		private System.Windows.Forms.DateTimePicker dtTime;
        /// <summary>
        /// Width floor used by OnSizeChanged; without the time picker it is reduced by that
        /// picker's width.
        /// </summary>
        int MinWidth = 188;
		private IContainer components = null;
		
        
        #endregion
        #region Constructors

        public GregorianDateTimePicker()
		{
			InitializeComponent();

			m_promptProvider = new PromptProvider(this);
			
			m_Required = false;
			m_FarsiName = "";
			m_Resetable = true;
			m_DataMember = "";
			m_FocusStyle = ControlFocusStyle.SelectAll;
			m_language = KeyboardLanguages.Persian;
            // The default is fixed at construction, so Reset returns to the moment the control was
            // created, not the time of the call.
            m_DefaultValue = DateTime.Now;



		}

		#endregion

		#region Public Members

		public DateTime Value
		{
			get
			{
				// An empty field reads as the current clock time instead of failing; a filled one
				// is rebuilt from the pickers by each GetValue call.
				if (GetValue() != DBNull.Value)
					return Convert.ToDateTime(GetValue());
				return DateTime.Now;
                
			}
			set
			{
				_Value = value;
				SetValue(value);
			}		
		}

        
        [Category("Time"), DefaultValue(false), DesignOnly(true)]
        public bool TimeControlEnable
        {
            get
            {
                return m_TimeControlEnable;
            }
            set
            {
                m_TimeControlEnable = value;
                dtTime.Visible = value;
                // With time on, the width is the sum of both pickers, for example 101 + 88 = 189
                // at designed sizes; ManageLocation then puts dtTime at dtDate's right edge.
                if (m_TimeControlEnable)
                    this.Width = dtDate.Width + dtTime.Width;
                else
                {
                    this.Width = dtDate.Width;
                }
                ManageLocation();
                this.Invalidate(true);
            }
        }

		private void ManageLocation()
		{
			dtDate.Location = new Point(0,dtDate.Location.Y);
			dtTime.Location = new Point(dtDate.Width, dtTime.Location.Y);
			this.Invalidate();
		}
		


		#endregion

		#region IControl Members

		public void ClearError()
		{
			Module.ClearErrorProviderMessage(this,ref m_errProvider);
		}

		public string DataMember
		{
			get { return m_DataMember; }
			set { m_DataMember = value; }
		}

		public bool EditLock
		{
			get
			{
                return !dtDate.Enabled;
			}
			set
			{
                // Locking disables both pickers, and the getter reads only dtDate.
                dtDate.Enabled = dtTime.Enabled = !value;
			}
		}

		public string FarsiName
		{
			get { return m_FarsiName; }
			set { m_FarsiName = value; }
		}

		public void Focus()
		{
			// Focus goes to the date picker instead of the container.
			dtDate.Focus();
		}

		public ControlFocusStyle FocusStyle
		{
			get { return m_FocusStyle; }
			set { m_FocusStyle = value; }
		}

		public object GetValue()
		{
			if (_Value != null)
			{
                // The date comes from dtDate and hour, minute and second from dtTime, so
                // milliseconds are dropped.
                return new DateTime(dtDate.Value.Year, dtDate.Value.Month, dtDate.Value.Day, dtTime.Value.Hour, dtTime.Value.Minute, dtTime.Value.Second);
			}
			return DBNull.Value;

		}

		public KeyboardLanguages Language
		{
			get
			{
				return m_language;
			}
			set
			{
				m_language = value;
			}
		}

		public bool Required
		{
			get { return m_Required; }
			set { m_Required = value; m_promptProvider.MandatorySign = m_promptProvider.MandatorySign; }
		}

		public void Reset()
		{
            if (m_DefaultValue != null)
            {
                DateTime mval;
                // The default is converted to text and parsed back, then written to both pickers and
                // kept as the value, so an empty control is no longer empty after Reset.
                if (DateTime.TryParse(m_DefaultValue.ToString(), out mval))
                {
                    _Value = dtDate.Value = dtTime.Value = mval;
                }
            }
            else
            {
                dtDate.Value = dtTime.Value = DateTime.Now;
            }
		}

		public bool Resetable
		{
			get { return m_Resetable; }
			set { m_Resetable = value; }
		}

		public void SetError(string message)
		{
			Module.SetErrorProviderMessage(this,ref m_errProvider,message);
		}

		public void SetValue(object value)
		{
			// DBNull becomes null, marking the field empty. An empty input only sets dtTime to
			// midnight today and leaves dtDate as it is. Other input is parsed from its text into
			// both pickers, and a changed dtDate then stores its value in _Value through
			// dtDate_ValueChanged.
			_Value = value == DBNull.Value ? null : value;
			if (value == null || value == DBNull.Value)
				this.dtTime.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
			else
            {
                DateTime mval;
                if (DateTime.TryParse(value.ToString(), out mval))
                    this.dtDate.Value = this.dtTime.Value = mval;
                else
                    throw new Exception("Invalid Date Format");
            }
		}

		void IControl.Select()
		{
			base.Select();
		}

		bool IControl.Visible
		{
			get { return this.Visible; }
			set { this.Visible = value; }
		}

		
		#endregion

		void dtDate_ValueChanged(object sender, System.EventArgs e)
		{
			// A date the user picks gives the field a value, so GetValue returns it from then on.
			_Value = dtDate.Value;
		}
		
		void txtDate_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			
			if (!e.Cancel)
				((IControl)this).ClearError();

		}

		void txtDate_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		void GregorianDateTimePicker_Load(object sender, EventArgs e)
		{
            dtTime.Visible = m_TimeControlEnable;
            if (m_TimeControlEnable)
                this.Width = dtDate.Width + dtTime.Width;
            else
            {
                this.Width = dtDate.Width;
            }
            ManageLocation();
            
            // Display formats are applied at load: year/month/day for the date, and 24-hour with
            // seconds for the time.
            dtDate.Format = DateTimePickerFormat.Custom;
            dtTime.Format = DateTimePickerFormat.Custom;
            dtDate.CustomFormat = "yyyy/MM/dd";
            dtTime.CustomFormat = "HH:mm:ss";
            this.Invalidate(true);
		}
		void GregorianDateTimePicker_Resize(object sender, EventArgs e)
		{
			this.Invalidate();
		}
        protected override void OnSizeChanged(EventArgs e)
        {
            // Widths below the floor are raised to it. With time on a width of 150 becomes 188;
            // with time off the floor is 188 - 88 = 100.
            if (this.Size.Width < (m_TimeControlEnable ? MinWidth : MinWidth-dtTime.Width))
            {
                this.Width = m_TimeControlEnable ? MinWidth : MinWidth-dtTime.Width;
                ManageLocation();
            }
            base.OnSizeChanged(e);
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
		/// Creates both pickers. dtTime is held to exactly 88 pixels wide and uses up-down arrows,
		/// and only dtDate gets a ValueChanged handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.dtDate = new System.Windows.Forms.DateTimePicker();
			this.dtTime = new System.Windows.Forms.DateTimePicker();
			this.SuspendLayout();
			// 
			// dtDate
			// 
			this.dtDate.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.dtDate.CustomFormat = "yyyy/mm/dd";
			this.dtDate.Location = new Point(0, 0);
			this.dtDate.MinimumSize = new Size(100, 20);
			this.dtDate.Name = "dtDate";
			this.dtDate.Size = new Size(101, 20);
			this.dtDate.TabIndex = 0;
			this.dtDate.ValueChanged += new EventHandler(this.dtDate_ValueChanged);
			// 
			// dtTime
			// 
			this.dtTime.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.dtTime.Format = DateTimePickerFormat.Time;
			this.dtTime.Location = new Point(100, 0);
			this.dtTime.MaximumSize = new Size(88, 20);
			this.dtTime.MinimumSize = new Size(88, 20);
			this.dtTime.Name = "dtTime";
			this.dtTime.ShowUpDown = true;
			this.dtTime.Size = new Size(88, 20);
			this.dtTime.TabIndex = 1;
			this.dtTime.Value = new DateTime(2010, 5, 17, 0, 0, 0, 0);
			// 
			// GregorianDateTimePicker
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.dtTime);
			this.Controls.Add(this.dtDate);
			this.Name = "GregorianDateTimePicker";
			this.Size = new Size(188, 22);
			this.Load += new EventHandler(this.GregorianDateTimePicker_Load);
			this.Resize += new EventHandler(this.GregorianDateTimePicker_Resize);
			this.ResumeLayout(false);
		}

		#endregion

	}
}
