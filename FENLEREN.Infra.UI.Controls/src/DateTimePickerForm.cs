/*
 * A popup form hosting a MonthCalendar that closes itself when the user clicks a day or when the
 * window loses activation. Value reads and writes the calendar's date directly, and each calendar
 * change is re-raised as this form's Changed event. The form is topmost, hidden from the taskbar
 * and placed manually, so the caller sets its location before showing it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FENLEREN.Infra.Common.Utils;

namespace FENLEREN.Infra.UI.Controls
{
	public class DateTimePickerForm : System.Windows.Forms.Form
	{
		#region Cosntants
		// Constants from the Platform SDK	
		private const int	WS_CAPTION          = 0x00C00000,
			WS_POPUP            = unchecked((int)0x80000000),
			WS_BORDER           = 0x00800000,
			WS_VISIBLE          = 0x10000000,
			WS_CLIPSIBLINGS     = 0x04000000,
			WA_INACTIVE			= 0;
		// Variables
		private MonthCalendar	monthCalendar;
		private const int WM_ACTIVATE = 0x0006;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates a new DateTimePicker instance.
		/// </summary>
		public DateTimePickerForm()
		{
			InitializeComponent();
		}
		#endregion

		#region Events
		public event EventHandler Changed;
		#endregion 

		private System.ComponentModel.Container components = null;

		#region Value
		/// <summary>
		/// Gets or sets the date value of the control.
		/// </summary>
		public DateTime Value
		{
			get { return this.monthCalendar.Value; }
			set { this.monthCalendar.Value = value; }
		}
		#endregion
                 
		#region dispose
		/// <summary>
		/// Cleans up the unmanaged resources of the control.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region WndProc
		/// <summary>
		/// Handles the standard Windows messages.
		/// </summary>
		protected override void WndProc(ref Message message)
		{
			// A WParam equal to WA_INACTIVE means another window took activation, so the popup
			// closes; the message still reaches base.WndProc afterwards.
			if(message.Msg == WM_ACTIVATE)
			{
				if(message.WParam.ToInt32() == WA_INACTIVE)
					this.Close();		// Lost activation, close
			}
			base.WndProc(ref message);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Initializes the control.
		/// </summary>
		private void InitializeComponent()
		{
			this.monthCalendar = new MonthCalendar();
			this.SuspendLayout();
			// 
			// monthCalendar
			// 
			this.monthCalendar.BackColor = SystemColors.Window;
			this.monthCalendar.DataMember = null;
			this.monthCalendar.FarsiName = "";
			this.monthCalendar.Font = new System.Drawing.Font("Tahoma", 7F);
			this.monthCalendar.Location = new Point(-1, -2);
			this.monthCalendar.Name = "monthCalendar";
			this.monthCalendar.PromptProvider.OffsetX = 20;
			this.monthCalendar.PromptProvider.OffsetY = 5;
			this.monthCalendar.Required = false;
			this.monthCalendar.Resetable = false;
			this.monthCalendar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.monthCalendar.Size = new System.Drawing.Size(710, 181);
			this.monthCalendar.TabIndex = 0;
			this.monthCalendar.DayClicked += new System.EventHandler(this.monthCalendar_DayClicked);
			this.monthCalendar.Changed += new System.EventHandler(this.monthCalendar_Changed);
			// 
			// DateTimePickerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(252, 172);
			this.ControlBox = false;
			this.Controls.Add(this.monthCalendar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "DateTimePickerForm";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);
			this.TopMost = true;
		}
		#endregion

		#region Event methods
		/// <summary>
		/// Raised for each change the calendar reports, passing on the calendar's own event
		/// arguments.
		/// </summary>
		protected void OnChanged(EventArgs e) 
		{
			if(Changed != null)
				Changed(this, e);
		}
		#endregion

		#region Event Handlers
		private void monthCalendar_Changed(object sender, EventArgs e)
		{
			OnChanged(e);
		}
		/// <summary>
		/// A day click closes the popup, the same outcome as losing activation in WndProc.
		/// </summary>
		private void monthCalendar_DayClicked(object sender, EventArgs e)
		{
			this.Close();
		}
		#endregion
	}
}
