/*
 * Draws a month calendar by hand onto the control's surface and lets the user pick a date from a
 * 6×7 grid of day cells. Value holds the date: assigning it splits the date into _Year, _Month and
 * _Day through DateHelper, invalidates the control and raises Changed. OnPaint then rebuilds the
 * header, the weekday row, the cell bounds and the 42 day numbers from those fields. The mouse
 * handlers hit-test against the cell bounds and rectangles stored by the last paint. The arrow
 * buttons, the month menu, the year spinner and the today strip all change the date only by
 * assigning Value, and the IControl members expose it as a short date string.
 */
namespace FENLEREN.Infra.UI.Controls
{
	#region using directives

	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing.Imaging;
	using System.Drawing.Printing;
	using System.Drawing.Drawing2D;
	using FENLEREN.Infra.Common.Utils;

	#endregion

	[ToolboxBitmap(typeof(System.Windows.Forms.MonthCalendar))]
	public class MonthCalendar : Control, IControl
	{
		#region Fields

		#region Structs
		/// <summary>
		/// One grid cell. PaintWeekDays fills its pixel bounds and its weekday column number (1 to
		/// 7). InitializeDayArray fills the date it shows and the Active (selected) and IsToday
		/// flags.
		/// </summary>
		internal struct DayInfo
		{
			public float Left;
			public float Top;
			public float Height;
			public float Width;
			public int Year;
			public int Month;
			public int Day;
			public int WeekDay;
			public bool Active;
			public bool IsToday;
		}
		#endregion
		#region Private Variables

		private IContainer components;
		private Graphics graphics;
		/// <summary>
		/// Six rows of seven cells. Cell index = (row - 1) * 7 + weekday column - 1, so each row
		/// starts with column 1.
		/// </summary>
		private DayInfo[] days = new DayInfo[42];
		/// <summary>
		/// Left-pointing arrow button; its click handler moves forward one month.
		/// </summary>
		private LeftArrowButton btnNextMonth;
		/// <summary>
		/// Right-pointing arrow button; its click handler moves back one month.
		/// </summary>
		private RightArrowButton btnPriorMonth;
		private int _Year;
		private int _Month;
		private int _Day;
		/// <summary>
		/// Index of the cell that currently has the dashed press outline, so it can be erased
		/// later; -1 means no cell.
		/// </summary>
		private int _HitDay;
		private ContextMenu monthMenu;
		private MenuItem mnuAban;
		private MenuItem mnuAzar;
		private MenuItem mnuDey;
		private MenuItem mnuBahman;
		private MenuItem mnuEsfand;
		private MenuItem mnuFarvardin;
		private MenuItem mnuOrdibehesht;
		private MenuItem mnuKhordad;
		private MenuItem mnuTir;
		private MenuItem mnuMordad;
		private MenuItem mnuShahrivar;
		private MenuItem mnuMehr;
		/// <summary>
		/// Hit areas recorded while painting. The month area opens the month menu, the today area
		/// jumps to today, and the year area shows the year spinner.
		/// </summary>
		private RectangleF _monthRect;
		private RectangleF _todayRect;
		private RectangleF _yearRect;
		/// <summary>
		/// Year spinner, hidden until the year text is clicked; each change of its value rebuilds
		/// Value with the same month and day.
		/// </summary>
		private NumericUpDown udnYear;
		private DateTime _currentdDate;
		private string _FarsiName;
		private string _DataMember;
		private bool _Required;
		private bool _Resetable;
		private DateTime _DefaultValue;
		private bool _EditLock;
		private KeyboardLanguages _Language;
		private PromptProvider _promptProvider;
		private ToolTip toolTip;
		/// <summary>
		/// Used only to measure text: with AutoSize on, setting Text and Font makes its Width and
		/// Height follow that text, and the layout code reads them.
		/// </summary>
		private Label lblWidthGetter;
		private ErrorProvider _errProvider;
		#endregion

		#region Events

		/// <summary>
		/// Occurs when Value Changed
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Ocuurs when any day is clicked
		/// </summary>
		public event EventHandler DayClicked;

		#endregion

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an instance of MonthCalendar
		/// </summary>
		public MonthCalendar()
		{
			// InitializeComponent must run first because it creates toolTip, which
			// InitializeButtons uses.
			InitializeComponent();
			InitializeButtons();
			InitializeMenus();
			this.Size = new System.Drawing.Size(325, 150);
			this.BackColor = System.Drawing.Color.White;
			this.Font = new System.Drawing.Font("Tahoma", 7, FontStyle.Bold,
				GraphicsUnit.Point, ((System.Byte)(178)));

			_Required = false;
			_FarsiName = "";
			_Resetable = false;
			_DataMember = "";
			_DefaultValue = DateTime.Today;
			// Goes through the Value setter, so the year, month and day fields are filled before
			// any paint.
			Value = DateTime.Today;
			// udnYear is added to Controls here, after its creation in InitializeComponent, and
			// moved over the year text in the header.
			this.Controls.Add(udnYear);
			udnYear.Location = new Point(92, 13);
			udnYear.ValueChanged += new EventHandler(udnYear_ValueChanged);

			_promptProvider = new PromptProvider(this);
		}
		#endregion

		#region Methods

		/// <summary>
		/// Clean up
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initialize components
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.udnYear = new System.Windows.Forms.NumericUpDown();
			this.toolTip = new ToolTip(components);
			this.lblWidthGetter = new Label();
			((System.ComponentModel.ISupportInitialize)(this.udnYear)).BeginInit();
			this.SuspendLayout();
			// 
			// udnYear
			// 
			this.udnYear.BackColor = System.Drawing.SystemColors.Highlight;
			this.udnYear.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.udnYear.Font = new System.Drawing.Font("Tahoma", 8.25F, FontStyle.Bold,
				GraphicsUnit.Point, ((System.Byte)(178)));
			this.udnYear.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.udnYear.Location = new System.Drawing.Point(17, 17);
			this.udnYear.Margin = new System.Windows.Forms.Padding(0);
			this.udnYear.Maximum = new decimal(new int[] {
			2000,
			0,
			0,
			0});
			this.udnYear.Name = "udnYear";
			this.udnYear.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.udnYear.Size = new System.Drawing.Size(50, 17);
			this.udnYear.TabIndex = 3;
			this.udnYear.Value = new decimal(new int[] {
			1382,
			0,
			0,
			0});
			this.udnYear.Visible = false;
			// 
			// lblWidthGetter
			// 
			this.lblWidthGetter.AutoSize = true;
			this.lblWidthGetter.DataMember = "";
			this.lblWidthGetter.DefaultValue = "";
			this.lblWidthGetter.FarsiName = "";
			this.lblWidthGetter.Font = new System.Drawing.Font("Tahoma", 8.25F, FontStyle.Regular,
				GraphicsUnit.Point, ((System.Byte)(178)));
			this.lblWidthGetter.Location = new System.Drawing.Point(0, 0);
			this.lblWidthGetter.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
			this.lblWidthGetter.Name = "lblWidthGetter";
			this.lblWidthGetter.Resetable = false;
			this.lblWidthGetter.Size = new System.Drawing.Size(35, 13);
			this.lblWidthGetter.TabIndex = 0;
			this.lblWidthGetter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// MonthCalendar
			// 
			this.Font = new System.Drawing.Font("Tahoma", 12F, FontStyle.Regular,
				GraphicsUnit.Point, ((System.Byte)(178)));
			this.Margin = new System.Windows.Forms.Padding(0);
			this.RightToLeft = RightToLeft.No;
			((System.ComponentModel.ISupportInitialize)(this.udnYear)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// OnPaint
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The painting helpers each replace this shared field with their own CreateGraphics
			// surface and dispose it, so e.Graphics is not what they draw with.
			this.graphics = e.Graphics;
			this.PaintHeaderArea();
			//Repaint Arrows
			this.btnNextMonth.Invalidate();
			this.btnPriorMonth.Invalidate();
			// After invalidating both arrow buttons, a small black triangle is drawn straight onto
			// the prior-month button's surface.
			Graphics g = this.btnPriorMonth.CreateGraphics();
			Brush b = Brushes.Black;
			Point[] ps = new Point[3];
			ps[0] = new Point(12, 13);
			ps[1] = new Point(14, 12);
			ps[2] = new Point(14, 14);
			g.FillPolygon(b, ps);
			g.Dispose();
			base.OnPaint(e);
		}

		/// <summary>
		/// OnMouseDown
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The dashed outline uses the same box as the selection ellipse: 30 px wide, starting
			// 35 px left of the cell centre.
			int hitDayIndex = GetDayIndex(e.X, e.Y);
			this._HitDay = hitDayIndex;
			Pen p = new Pen(Color.BlueViolet);
			p.DashStyle = DashStyle.Dash;
			if (hitDayIndex > -1)
			{
				this.graphics = this.CreateGraphics();
				graphics.DrawRectangle(
					p,
					days[hitDayIndex].Left + days[hitDayIndex].Width / 2 - 35,
					days[hitDayIndex].Top,
					30,
					days[hitDayIndex].Height);
				graphics.Dispose();
			}
			p.Dispose();
			// A left press on the today strip at the bottom selects today's date.
			if (e.Button == MouseButtons.Left && _todayRect.Contains(e.X, e.Y))
			{
				this.Value = DateTime.Today;
			}
			// Any press outside the year text, or with another button, hides the spinner again.
			this.udnYear.Visible = e.Button == MouseButtons.Left && 
				this._yearRect.Contains(e.X, e.Y);
			if (this.udnYear.Visible)
				this.udnYear.Value = this._Year;
			base.OnMouseDown(e);
		}

		/// <summary>
		/// OnMouseMove
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// While the left button is held, the cell under the pointer is outlined, and the
			// previous outline is erased by redrawing it in BackColor.
			if (e.Button == MouseButtons.Left)
			{
				int hitDayIndex = GetDayIndex(e.X, e.Y);
				Pen p = new Pen(Color.BlueViolet);
				p.DashStyle = DashStyle.Dash;
				this.graphics = this.CreateGraphics();
				if (hitDayIndex > -1)
				{
					this.graphics.DrawRectangle(
						p,
						days[hitDayIndex].Left + days[hitDayIndex].Width / 2 - 35,
						days[hitDayIndex].Top,
						30,
						days[hitDayIndex].Height);
					if (_HitDay != hitDayIndex && _HitDay > -1)
					{
						p.Color = this.BackColor;
						graphics.DrawRectangle(
							p,
							days[_HitDay].Left + days[_HitDay].Width / 2 - 35,
							days[_HitDay].Top,
							30,
							days[_HitDay].Height);
					}
					_HitDay = hitDayIndex;
				}
				p.Dispose();
				this.graphics.Dispose();
			}
			base.OnMouseMove(e);
		}

		/// <summary>
		/// OnMouseUp
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// On release, the press outline is erased first. Then, if the pointer is over a cell,
			// that cell's date becomes the new Value.
			int hitDayIndex = GetDayIndex(e.X, e.Y);
			Pen p = new Pen(this.BackColor);
			//Erase DayHit Mark
			if (_HitDay > -1)
			{
				p.Color = this.BackColor;
				graphics = CreateGraphics();
				graphics.DrawRectangle(
					p,
					days[_HitDay].Left + days[_HitDay].Width / 2 - 35,
					days[_HitDay].Top,
					30,
					days[_HitDay].Height);
				graphics.Dispose();
			}
			p.Dispose();
			//End Erase DayHit Mark
			if (hitDayIndex > -1)
			{
				int ActiveDayIndex = GetActiveDayIndex();
				// The old selection ellipse is cleared by hand here. The Invalidate inside the
				// Value setter repaints everything later anyway.
				if (ActiveDayIndex > -1 && ActiveDayIndex != hitDayIndex)
				{
					days[ActiveDayIndex].Active = false;
					UnSelectDay(ActiveDayIndex);
				}
				// The cell may belong to the previous or next month; the new Value then moves the
				// grid to that month.
				this.Value = DateHelper.ToDateTime(days[hitDayIndex].Year, days[hitDayIndex].Month, days[hitDayIndex].Day);
				// DayClicked is raised for a release with any mouse button over a cell, after
				// Changed has already fired from the Value setter.
				this.OnDayClicked(new EventArgs());
			}
			if (e.Button == MouseButtons.Left &&
				_monthRect.Contains(e.X, e.Y))
			{
				// The month menu opens at the release point; its items set the month by their
				// position.
				monthMenu.Show(this, new System.Drawing.Point(e.X, e.Y));
			}
			base.OnMouseUp(e);
		}

		/// <summary>
		/// OnChanged
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnChanged(EventArgs e)
		{
			if (this.Changed != null)
				this.Changed(this, e);
		}

		/// <summary>
		/// OnDayClicked
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnDayClicked(EventArgs e)
		{
			if (this.DayClicked != null)
				this.DayClicked(this, e);
		}

		#region Properties


		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime Value
		{
			get { return _currentdDate; }
			// Every assignment, even of the same date, repaints the control and its children and
			// raises Changed.
			set
			{
				_currentdDate = value;
				_Year = DateHelper.GetYear(_currentdDate);
				_Month = DateHelper.GetMonth(_currentdDate);
				_Day = DateHelper.GetDayOfMonth(_currentdDate);
				this.Invalidate(true);
				OnChanged(new System.EventArgs());
			}
		}

		/// <summary>
		/// The date IControl.Reset goes back to; the constructor sets it to today.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime DefaultValue
		{
			get { return _DefaultValue; }
			set { _DefaultValue = value; }
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The order matters. PaintWeekDays uses the graphics object created here, computes every
		/// cell's bounds and resizes the control. The year, month and day painting and the button
		/// placement all rely on those bounds and the new Width.
		/// </summary>
		private void PaintHeaderArea()
		{
			this.graphics = CreateGraphics();
			Pen pen = new Pen(this.BackColor);
			this.graphics.FillRectangle(pen.Brush, 0, 0, this.Width, this.Height);
			//Paint Header Area
			float YearHeaderHieght = FontHeight * 3;
			pen.Color = SystemColors.Highlight;
			this.graphics.FillRectangle(pen.Brush, 1, 1, Width - 1, YearHeaderHieght);
			//End Painting Header Area
			//Paint Week days of Month
			PaintWeekDays();
			pen.Dispose();
			this.graphics.Dispose();
			//Paint Year
			PaintYear();
			//Paint Month
			PaintMonth();
			//Paint MonthDays
			PaintMonthDays();

			this.SetButtonsLocation();
		}

		/// <summary>
		/// Measures the year text at 8 pt bold, places it 130 px left of the right edge, and stores
		/// that box as the year hit area.
		/// </summary>
		private void PaintYear()
		{
			graphics = CreateGraphics();
			Font YearFont = new Font(this.Font.FontFamily, 8, FontStyle.Bold);
			this.lblWidthGetter.Font = YearFont;
			Pen p = new Pen(SystemColors.HighlightText);
			lblWidthGetter.Text = this._Year.ToString();
			float x = Width - lblWidthGetter.Width - 130;
			StringFormat format = new StringFormat();
			format.SetDigitSubstitution(3073, StringDigitSubstitute.Traditional);
			this._yearRect = new RectangleF(x, YearFont.Height, lblWidthGetter.Width, YearFont.Height);
			format.Alignment = StringAlignment.Center;
			graphics.DrawString(lblWidthGetter.Text, YearFont, p.Brush, this._yearRect, format);
			// Restores the measuring label's font because later day-number measuring expects the
			// control font.
			lblWidthGetter.Font = this.Font;
			YearFont.Dispose();
			p.Dispose();
			graphics.Dispose();
		}

		/// <summary>
		/// Draws the month name given by DateHelper 85 px left of the right edge. The stored hit
		/// area is 30 px wider than the text, so it reaches further to the right.
		/// </summary>
		private void PaintMonth()
		{
			graphics = CreateGraphics();
			Font MonthFont = new Font(this.Font.FontFamily, 8, FontStyle.Bold);
			this.lblWidthGetter.Font = MonthFont;
			lblWidthGetter.Text = DateHelper.GetMonthName(this._currentdDate);
			Pen p = new Pen(SystemColors.HighlightText);
			float x = Width - lblWidthGetter.Width - 85;
			this._monthRect = new RectangleF(x, MonthFont.Height, lblWidthGetter.Width + 30, MonthFont.Height);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			graphics.DrawString(lblWidthGetter.Text, MonthFont, p.Brush, this._monthRect, format);
			lblWidthGetter.Font = this.Font;
			MonthFont.Dispose();
			p.Dispose();
			graphics.Dispose();
		}

		/// <summary>
		/// Fills the dates first, then draws every cell. The weekday counter runs 0 to 6 across
		/// each row, so the last cell of each row (weekday column 7) is drawn red. Days from other
		/// months are drawn grey instead.
		/// </summary>
		private void PaintMonthDays()
		{
			this.InitializeDayArray();
			graphics = this.CreateGraphics();
			Pen p = new Pen(Color.Black);
			int weekday = 0;
			for (int j = 0; j < 42; j++)
			{
				lblWidthGetter.Text = days[j].Day.ToString();
				float x = days[j].Left + (days[j].Width - lblWidthGetter.Width) / 2;
				float y = days[j].Top + 1;
				if (weekday == 6)
				{
					p.Color = Color.Red;
				}
				else
				{
					p.Color = Color.Black;
				}
				if (days[j].Month != this._Month)
				{
					p.Color = Color.Gray;
				}
				StringFormat format = new StringFormat();
				format.SetDigitSubstitution(3073, StringDigitSubstitute.Traditional);
				format.Alignment = StringAlignment.Center;
				// Day numbers are drawn centred on a point 20 px left of the cell centre.
				// GetDayIndex undoes this shift by adding 20 to the pointer x.
				x = days[j].Left + days[j].Width / 2 - 20f;
				y = days[j].Top;
				graphics.DrawString(lblWidthGetter.Text, this.Font, p.Brush, x, y, format);
				if (weekday == 6)
				{
					weekday = -1;
				}
				weekday++;
				// The selection fill and the today ring are drawn over the plain number, so a cell
				// can show both.
				if (days[j].Active)
				{
					SelectDay(j);
				}
				if (days[j].IsToday)
				{
					MarkAsToday(j);
				}
			}
			p.Dispose();
			graphics.Dispose();
		}

		/// <summary>
		/// Columns run from weekday 7 at the left to weekday 1 at the right. Each column is as wide
		/// as its weekday name in the control font, measured through lblWidthGetter. Rows are one
		/// font height plus 3 px apart. With font height h, row 1 starts at weekDayTop + h + 3 and
		/// row 2 at weekDayTop + 2h + 6.
		/// </summary>
		private void PaintWeekDays()
		{
			float weekDayLeft = 22.0F;
			float weekDayTop = FontHeight * 3 + 1;
			Pen p = new Pen(Color.Red);
			// At first this refers to the control's own font. It is replaced at the end before
			// Dispose, so only the new 8 pt font is disposed.
			Font WeekDayFont = this.Font;
			StringFormat format;
			for (int j = 7; j > 0; j--)
			{
				if (j == 7)
				{
					p.Color = Color.Red;
				}
				else
				{
					p.Color = Color.Green;
				}
				StringFormat format1 = new StringFormat();
				format1.Alignment = StringAlignment.Center;

				// Draws with the graphics object PaintHeaderArea created, so it must be called
				// before that object is disposed.
				this.graphics.DrawString(GetWeekDayName(j), WeekDayFont, p.Brush, weekDayLeft, weekDayTop, format1);

				//Calculate Day Bound
				this.lblWidthGetter.Text = GetWeekDayName(j);
				for (int k = 1; k < 7; k++)
				{
					int i = (k - 1) * 7 + j - 1;
					this.days[i].Left = weekDayLeft - 1;
					this.days[i].Top = weekDayTop + WeekDayFont.Height + 1
						+ (k - 1) * WeekDayFont.Height + (k * 3) - 1;
					this.days[i].Height = lblWidthGetter.Height + 1;
					this.days[i].Width = lblWidthGetter.Width + 1;
					this.days[i].WeekDay = j;
				}
				weekDayLeft += lblWidthGetter.Width;
			}
			// Resizes the control to fit the grid, which replaces the size set in the constructor
			// at the first paint.
			this.Width = (int)(weekDayLeft + 5);
			this.Height = (int)(days[41].Top + days[41].Height + 30.0F);
			p.Color = Color.Blue;
			graphics.DrawLine(p, 1, weekDayTop + WeekDayFont.Height + 1, this.Width - 1,
				weekDayTop + WeekDayFont.Height + 1);
			p.Color = Color.Red;
			p.Width = 4;
			graphics.DrawEllipse(p, this.Width - 55, this.Height - 20, 30, 15);
			p.Color = Color.Black;
			format = new System.Drawing.StringFormat();
			format.SetDigitSubstitution(3073, StringDigitSubstitute.Traditional);
			WeekDayFont = new Font(this.Font.FontFamily, 8, FontStyle.Bold);
			// Draws today's caption and DateHelper's long date string in the bottom-right corner;
			// _todayRect covers the same 210×20 area.
			graphics.DrawString("امروز : " +
				DateHelper.ToLongDateString(DateTime.Today),
				WeekDayFont, p.Brush, this.Width - 210, this.Height - 20, format);
			this._todayRect = new RectangleF(this.Width - 210, this.Height - 20, 210, 20);
			p.Dispose();
			WeekDayFont.Dispose();
		}

		/// <summary>
		/// Draws a 4 px red ring over the cell, in the same 30-px box used for the selection.
		/// </summary>
		private void MarkAsToday(int index)
		{
			Graphics graphics = CreateGraphics();
			Pen p = new Pen(this.BackColor);
			p.Color = Color.Red;
			p.Width = 4;
			graphics.DrawEllipse(
				p,
				days[index].Left + days[index].Width / 2 - 35,
				days[index].Top - 1,
				30,
				days[index].Height - 1);
			p.Dispose();
			graphics.Dispose();
		}

		/// <summary>
		/// Fills the selection ellipse in the highlight colour and redraws the day number in
		/// highlight text on top.
		/// </summary>
		private void SelectDay(int index)
		{
			Graphics graphics = this.CreateGraphics();
			Pen p = new Pen(SystemColors.Highlight);
			graphics.FillEllipse(
				p.Brush,
				days[index].Left + days[index].Width / 2 - 35,
				days[index].Top,
				30,
				days[index].Height);
			p.Color = SystemColors.HighlightText;
			lblWidthGetter.Text = days[index].Day.ToString().Trim();
			float x = days[index].Left + (days[index].Width - lblWidthGetter.Width) / 2;
			float y = days[index].Top + 1;
			StringFormat format = new StringFormat();
			format.SetDigitSubstitution(3073, StringDigitSubstitute.Traditional);
			format.Alignment = StringAlignment.Center;
			graphics.DrawString(lblWidthGetter.Text, this.Font, p.Brush, x, y, format);
			p.Dispose();
			graphics.Dispose();
		}

		/// <summary>
		/// Paints the ellipse over in BackColor, then redraws the number red for weekday column 7
		/// and black for all others.
		/// </summary>
		private void UnSelectDay(int index)
		{
			Graphics graphics = CreateGraphics();
			Pen p = new Pen(this.BackColor);
			graphics.FillEllipse(
				p.Brush,
				days[index].Left + days[index].Width / 2 - 35,
				days[index].Top,
				30,
				days[index].Height);
			if (this.days[index].WeekDay == 7)
			{
				p.Color = Color.Red;
			}
			else
			{
				p.Color = Color.Black;
			}
			lblWidthGetter.Text = days[index].Day.ToString().Trim();
			float x = this.days[index].Left + (days[index].Width - lblWidthGetter.Width) / 2;
			float y = days[index].Top + 1;
			StringFormat format = new StringFormat();
			format.SetDigitSubstitution(3073, StringDigitSubstitute.Traditional);
			format.Alignment = StringAlignment.Center;
			graphics.DrawString(lblWidthGetter.Text, this.Font, p.Brush, x, y, format);
			p.Dispose();
			graphics.Dispose();
		}

		/// <summary>
		/// Keeps the current month and day and swaps in the spinner's year.
		/// </summary>
		private void udnYear_ValueChanged(object sender, EventArgs e)
		{
			this.Value = DateHelper.ToDateTime((int)this.udnYear.Value, _Month, _Day);
		}

		/// <summary>
		/// Numbers 1 to 7 map to the Persian weekday names from Saturday (1) to Friday (7). Any
		/// other number gets the placeholder "Xx".
		/// </summary>
		private string GetWeekDayName(int dayNum)
		{
			string returnValue = null;
			switch (dayNum)
			{
				case 1:
					returnValue = "شنبه";
					break;
				case 2:
					returnValue = "يكشنبه";
					break;
				case 3:
					returnValue = "دوشنبه";
					break;
				case 4:
					returnValue = "سه شنبه";
					break;
				case 5:
					returnValue = "چهارشنبه";
					break;
				case 6:
					returnValue = "پنجشنبه";
					break;
				case 7:
					returnValue = "جمعه";
					break;
			}
			if (returnValue == null ||
				returnValue.Trim().Length == 0)
			{
				returnValue = "Xx";
			}
			return returnValue;
		}

		/// <summary>
		/// Returns the first cell whose bounds, edges included, contain the point, or -1 outside
		/// the grid. Because of the 20 px shift, a cell with Left 100 and Width 40 is hit for x
		/// from 80 to 120.
		/// </summary>
		private int GetDayIndex(int x, int y)
		{
			x += 20;
			for (int j = 0; j < 42; j++)
			{
				if (x >= days[j].Left && x <= days[j].Left + days[j].Width
					&& y >= days[j].Top && y <= days[j].Top + days[j].Height)
				{
					return j;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns the first cell marked Active, or -1 if none is.
		/// </summary>
		private int GetActiveDayIndex()
		{
			for (int j = 0; j < 42; j++)
			{
				if (days[j].Active)
				{
					return j;
				}
			}
			return -1;
		}

		private void InitializeDayArray()
		{
			// DayOfWeek counts Sunday as 0 through Saturday as 6. Sunday to Friday map to indexes
			// 1 to 6 and Saturday to index 0, which matches column 1 showing Saturday. For a
			// 31-day month starting on Tuesday, day 1 is at index 3 and day 31 at index 33.
			// Prior-month days fill indexes 0 to 2 and next-month days fill 34 to 41.
			System.DayOfWeek FirstWeekDay = DateHelper.GetDayOfWeek(
				DateHelper.ToDateTime(this._Year, this._Month, 1));
			int CurrentMonthDaysCount = DateHelper.GetDaysInMonth(this._Year, this._Month);
			int FirstDayofCurrentMonthColomn;
			if ((int)FirstWeekDay <= 5)
				FirstDayofCurrentMonthColomn = (int)FirstWeekDay + 1;
			else
				FirstDayofCurrentMonthColomn = (int)FirstWeekDay - 6;
			int LastDayofCurrentMonthColomn = FirstDayofCurrentMonthColomn + CurrentMonthDaysCount;
			//Initialize Current Month
			for (int j = FirstDayofCurrentMonthColomn; j < LastDayofCurrentMonthColomn; j++)
			{
				days[j].Day = j - FirstDayofCurrentMonthColomn + 1;
				days[j].Month = this._Month;
				days[j].Year = this._Year;
				// Only the cell whose day equals _Day is Active. If _Day is past the end of this
				// month, no cell is selected.
				if (days[j].Day == this._Day)
				{
					days[j].Active = true;
				}
				else
				{
					days[j].Active = false;
				}
				DateTime dt = DateHelper.ToDateTime(days[j].Year, days[j].Month, days[j].Day);
				days[j].IsToday = dt.Equals(DateTime.Today);
			}
			//End Initialize

			//Initialize prior Month
			int year = this._Year;
			int month = this._Month;
			if (this._Month == 1)
			{
				year = this._Year - 1;
				month = 12;
			}
			else
			{
				month = this._Month - 1;
			}
			CurrentMonthDaysCount = DateHelper.GetDaysInMonth(year, month);
			for (int j = FirstDayofCurrentMonthColomn - 1; j > -1; j--)
			{
				days[j].Day = CurrentMonthDaysCount--;
				days[j].Month = month;
				days[j].Year = year;
				days[j].Active = false;
				days[j].IsToday = false;
			}
			//End Initialize prior month

			//--------------- Initialize Next Month
			if (this._Month == 12)
			{
				year = this._Year + 1;
				month = 1;
			} else
			{
				year = this._Year;
				month = this._Month + 1;
			}

			// The trailing cells count up from 1 in the next month, wrapping month 12 to month 1
			// of the next year. Day 1 is at index 6 or less, so the current month always fits
			// inside the 42 cells.
			for (int j = LastDayofCurrentMonthColomn; j < 42; j++)
			{
				days[j].Day = j - LastDayofCurrentMonthColomn + 1;
				days[j].Month = month;
				days[j].Year = year;
				days[j].Active = false;
				days[j].IsToday = false;
			}
			//End Initialize
		}

		private void InitializeMenus()
		{
			this.monthMenu = new ContextMenu();
			this.mnuFarvardin = new MenuItem();
			this.mnuOrdibehesht = new MenuItem();
			this.mnuKhordad = new MenuItem();
			this.mnuTir = new MenuItem();
			this.mnuMordad = new MenuItem();
			this.mnuShahrivar = new MenuItem();
			this.mnuMehr = new MenuItem();
			this.mnuAban = new MenuItem();
			this.mnuAzar = new MenuItem();
			this.mnuDey = new MenuItem();
			this.mnuBahman = new MenuItem();
			this.mnuEsfand = new MenuItem();
			// The order of this list sets each item's Index from 0 to 11. mnuMonth_Click turns
			// Index + 1 into the month number, so the list must stay in calendar order.
			this.monthMenu.MenuItems.AddRange(new MenuItem[] {
																 this.mnuFarvardin,
																 this.mnuOrdibehesht,
																 this.mnuKhordad,
																 this.mnuTir,
																 this.mnuMordad,
																 this.mnuShahrivar,
																 this.mnuMehr,
																 this.mnuAban,
																 this.mnuAzar,
																 this.mnuDey,
																 this.mnuBahman,
																 this.mnuEsfand});
			// 
			// mnuFarvardin
			// 
			this.mnuFarvardin.Index = 0;
			this.mnuFarvardin.Text = "فروردين";
			this.mnuFarvardin.Click += new EventHandler(this.mnuMonth_Click);
			// 
			// mnuOrdibehesht
			// 
			this.mnuOrdibehesht.Index = 1;
			this.mnuOrdibehesht.Text = "ارديبهشت";
			this.mnuOrdibehesht.Click += new EventHandler(this.mnuMonth_Click);
			// 
			// mnuKhordad
			// 
			this.mnuKhordad.Index = 2;
			this.mnuKhordad.Text = "خرداد";
			this.mnuKhordad.Click += new EventHandler(this.mnuMonth_Click);
			// 
			// mnuTir
			// 
			this.mnuTir.Index = 3;
			this.mnuTir.Text = "تير";
			this.mnuTir.Click += new EventHandler(this.mnuMonth_Click);
			// 
			// mnuMordad
			// 
			this.mnuMordad.Index = 4;
			this.mnuMordad.Text = "مرداد";
			this.mnuMordad.Click += new EventHandler(this.mnuMonth_Click);
			// 
			// mnuShahrivar
			// 
			this.mnuShahrivar.Index = 5;
			this.mnuShahrivar.Text = "شهريور";
			this.mnuShahrivar.Click += new EventHandler(this.mnuMonth_Click);
			// 
			// mnuMehr
			// 
			this.mnuMehr.Index = 6;
			this.mnuMehr.Text = "مهر";
			this.mnuMehr.Click += new EventHandler(this.mnuMonth_Click);
			// 
			// mnuAban
			// 
			this.mnuAban.Index = 7;
			this.mnuAban.Text = "آبان";
			this.mnuAban.Click += new EventHandler(this.mnuMonth_Click);
			// 
			// mnuAzar
			// 
			this.mnuAzar.Index = 8;
			this.mnuAzar.Text = "آذر";
			this.mnuAzar.Click += new EventHandler(this.mnuMonth_Click);
			// 
			// mnuDey
			// 
			this.mnuDey.Index = 9;
			this.mnuDey.Text = "دي";
			this.mnuDey.Click += new EventHandler(this.mnuMonth_Click);
			// 
			// mnuBahman
			// 
			this.mnuBahman.Index = 10;
			this.mnuBahman.Text = "بهمن";
			this.mnuBahman.Click += new EventHandler(this.mnuMonth_Click);
			// 
			// mnuEsfand
			// 
			this.mnuEsfand.Index = 11;
			this.mnuEsfand.Text = "اسفند";
			this.mnuEsfand.Click += new EventHandler(this.mnuMonth_Click);
		}

		private void InitializeButtons()
		{
			this.btnNextMonth = new LeftArrowButton();
			this.btnNextMonth.Click += new EventHandler(btnNextMonth_Click);
			this.Controls.Add(this.btnNextMonth);
			// The tooltip text reads "next month" in Persian; the other button's text reads
			// "previous month".
			this.toolTip.SetToolTip(btnNextMonth, "ماه بعدي");

			this.btnPriorMonth = new RightArrowButton();
			this.btnPriorMonth.Click += new EventHandler(btnPriorMonth_Click);
			this.Controls.Add(this.btnPriorMonth);
			this.toolTip.SetToolTip(btnPriorMonth, "ماه قبلي");
		}

		/// <summary>
		/// The prior-month button sits 45 px from the right edge and the next-month button 5 px
		/// from the left, both centred in the header. For a font height of 20 and a button height
		/// of 17, Top = (60 - 17) / 2 + 1 = 22.
		/// </summary>
		private void SetButtonsLocation()
		{
			this.btnPriorMonth.Left = Width - 45;
			this.btnPriorMonth.Top = (FontHeight * 3 - this.btnPriorMonth.Height) / 2 + 1;
			this.btnNextMonth.Left = 5;
			this.btnNextMonth.Top = this.btnPriorMonth.Top;
		}

		/// <summary>
		/// Draws the same small black triangle on the prior-month button that OnPaint draws.
		/// </summary>
		private void btnPriorMonth_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = this.btnPriorMonth.CreateGraphics();
			Brush b = Brushes.Black;
			Point[] ps = new Point[3];
			ps[0] = new Point(12, 13);
			ps[1] = new Point(14, 12);
			ps[2] = new Point(14, 14);
			g.FillPolygon(b, ps);
			g.Dispose();
		}

		/// <summary>
		/// Hides the year spinner, moves month 12 to month 1 of the next year, and keeps the day
		/// number. Whether a day past the new month's end is accepted is left to
		/// DateHelper.ToDateTime.
		/// </summary>
		private void btnNextMonth_Click(object sender, EventArgs e)
		{
			int nextYear, nextMonth, nextDay;
			this.udnYear.Visible = false;
			if (this._Month == 12)
			{
				nextYear = this._Year + 1;
				nextMonth = 1;
				nextDay = this._Day;
			} else
			{
				nextYear = this._Year;
				nextMonth = this._Month + 1;
				nextDay = this._Day;
			}
			this.Value = DateHelper.ToDateTime(nextYear, nextMonth, nextDay);
		}

		/// <summary>
		/// The same as the next-month handler in reverse: month 1 moves to month 12 of the previous
		/// year.
		/// </summary>
		private void btnPriorMonth_Click(object sender, EventArgs e)
		{
			int priorYear, priorMonth, priorDay;
			this.udnYear.Visible = false;
			if (this._Month == 1)
			{
				priorYear = this._Year - 1;
				priorMonth = 12;
				priorDay = this._Day;
			} else
			{
				priorYear = this._Year;
				priorMonth = this._Month - 1;
				priorDay= this._Day;
			}
			this.Value = DateHelper.ToDateTime(priorYear, priorMonth, priorDay);
		}


		/// <summary>
		/// The sender must be one of the twelve month items; its position gives the month, while
		/// the year and day stay the same.
		/// </summary>
		private void mnuMonth_Click(object sender, EventArgs e)
		{
			this.Value = DateHelper.ToDateTime(this._Year,
				((MenuItem)sender).Index + 1, this._Day);
		}
		#endregion

		#endregion
		#region Nested Types
		#region Nested Classes
		/// <summary>
		/// A 23×17 button that paints a blue triangle with its point at x 9 and its base at x 13,
		/// so it points left.
		/// </summary>
		internal class LeftArrowButton : System.Windows.Forms.Button
		{
			#region Constructors
			public LeftArrowButton()
				: base()
			{
				this.Height = 17;
				this.Width = 23;
				this.BackColor = SystemColors.Control;
			}
			#endregion

			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				Brush b = Brushes.Blue;
				Point[] ps = new Point[4];
				ps[0] = new Point(9, 8);
				ps[1] = new Point(13, 4);
				ps[2] = new Point(13, 12);
				ps[3] = new Point(9, 8);
				e.Graphics.FillPolygon(b, ps);
			}
		}

		/// <summary>
		/// The mirror image of LeftArrowButton: the point is at x 15, so it points right.
		/// </summary>
		internal class RightArrowButton : System.Windows.Forms.Button
		{
			#region Constructors
			public RightArrowButton()
				: base()
			{
				this.Height = 17;
				this.Width = 23;
				this.BackColor = SystemColors.Control;
			}
			#endregion

			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				Brush b = Brushes.Blue;
				Point[] ps = new Point[4];
				ps[0] = new Point(15, 8);
				ps[1] = new Point(11, 4);
				ps[2] = new Point(11, 12);
				ps[3] = new Point(15, 8);
				e.Graphics.FillPolygon(b, ps);
			}
		}
		#endregion
		#endregion

		#region IControl Implementation
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PromptProvider PromptProvider
		{
			get { return this._promptProvider; }
		}

		public bool Required
		{
			get { return _Required; }
			set
			{
				_Required = value;
				// Assigns MandatorySign its own current value after Required changes.
				this._promptProvider.MandatorySign =
					this._promptProvider.MandatorySign;
			}
		}

		void IControl.ClearError()
		{
			// The provider field is passed by ref, so the helper can create or replace the
			// ErrorProvider kept here.
			Module.ClearErrorProviderMessage(this, ref this._errProvider);
		}

		object IControl.GetValue()
		{
			// Returns DateHelper's short date string, not the DateTime itself.
			return DateHelper.ToShortDateString(this.Value);
		}

		public bool Resetable
		{
			get { return _Resetable; }
			set { _Resetable = value; }
		}

		void IControl.Reset()
		{
			// Goes through the Value setter, so a reset repaints the control and raises Changed.
			this.Value = _DefaultValue;
		}

		void IControl.SetValue(object value)
		{
			// Accepts any object whose ToString passes DateHelper.IsValidDate. A null value fails
			// at ToString, and other invalid text throws a plain Exception.
			if (DateHelper.IsValidDate(value.ToString()))
				this.Value = DateHelper.Parse(value.ToString());
			else
				throw new Exception("Invalid Date Format");
		}

		public string FarsiName
		{
			get { return _FarsiName; }
			set { _FarsiName = value; }
		}

		void IControl.Select()
		{
			// Inside an explicit interface implementation, this.Select() resolves to
			// Control.Select, so the call does not recurse.
			this.Select();
		}

		void IControl.SetError(string message)
		{
			Module.SetErrorProviderMessage(this, ref this._errProvider, message);
		}

		public string DataMember
		{
			get { return this._DataMember; }
			set { this._DataMember = value; }
		}

		bool IControl.EditLock
		{
			get { return this._EditLock; }
			set { this._EditLock = value; }
		}

		ControlFocusStyle IControl.FocusStyle
		{
			get
			{
				// Always reports None; the setter ignores what it is given.
				return ControlFocusStyle.None;
			}
			set
			{
			}
		}

		KeyboardLanguages IControl.Language
		{
			get
			{
				return this._Language;
			}
			set
			{
				this._Language = value;
			}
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
		#endregion
	}
}
