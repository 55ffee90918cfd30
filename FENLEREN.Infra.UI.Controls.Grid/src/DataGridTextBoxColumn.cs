/*
 * Provides an editable DataGrid text column that reuses one DataGridTextBox per column as its
 * editor. Edit places the hidden box over the cell, loads the row value and shows the box; Commit
 * hides it and writes the text back, and Abort hides it without writing. The box and the column
 * share state through the box's EditStarted, ValueChanged and EscapeFlag fields. Each text change
 * the column is subscribed to goes to the grid's ColumnValChanging handler with the mapping name,
 * the edited row and the new text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls.Grid
{
	/// <summary>
	/// The signature of the grid's ColumnValChanging handler, which the column calls on each text
	/// change.
	/// </summary>
	public delegate void BeforeColumnValueChanged(object sender,ChangeEventArgs e);

	internal class DataGridTextBox : TextBox
	{
		protected DataGridTextBoxColumn column;
		/// <summary>
		/// Cleared by Abort and Commit; if it is set when Commit runs, focus moves to the box's
		/// parent control.
		/// </summary>
		public bool EscapeFlag = false;
		/// <summary>
		/// Set by Edit, a click or F2, and cleared by Commit and Abort; while it is set, the
		/// navigation keys below move the caret instead of reaching the grid.
		/// </summary>
		public bool EditStarted=false;
		/// <summary>
		/// Set on each text change while the box is visible and cleared at the end of Edit's
		/// loading path; Commit writes to the data source only while it is set.
		/// </summary>
		public bool ValueChanged=false;

		private const int WM_KEYUP = 0x0101;
		private const int VK_TAB = 0x09;

		public DataGridTextBox(DataGridTextBoxColumn column)
		{
			this.column = column;
			this.Visible = false;
			this.PromptProvider.MandatorySign=false;
			this.FocusStyle = ControlFocusStyle.None;
			
			this.TextChanged += new EventHandler(Text_Changed);
		}

		protected override void OnClick(EventArgs e)
		{
			EditStarted=true;
			base.OnClick (e);
		}

		private void Text_Changed(object sender,EventArgs e)
		{
			// Text set while the box is hidden neither flags a change nor calls
			// ColumnStartedEditing, which tells the grid this cell is being edited.
			if (Visible) 
			{
				ValueChanged=true;
				((IDataGridColumnStyleEditingNotificationService)column).ColumnStartedEditing(this);
			}
		}

		protected override bool ProcessCmdKey(ref Message m,Keys keyData)
		{
			
			#region handle Special Keys for datagrid Control
			if (keyData == Keys.F2)
			{						
				EditStarted=true;
				this.SelectionStart = this.Text.Length;
				return true;
			}//if (keyData == Keys.F2)

			// Masking off Shift, Control and Alt lets, for example, Shift+Home reach the Home
			// case.
			switch(keyData & ~(Keys.Shift | Keys.Control | Keys.Alt)) 
			{
				// Right moves the caret toward index 0 and Left toward the end; at either end, or
				// before an edit has started, the key goes to the base handler.
				case Keys.Right:
				{
					if (EditStarted && this.SelectionStart > 0)
					{
						this.SelectionStart--;
						return true;
					}
					break;
				}//case Keys.Right:

				case Keys.Left:
				{
					if (EditStarted && this.SelectionStart < this.Text.Length)
					{
						this.SelectionStart++;
						return true;
					}
					break;
				}//case Keys.Left:

				// Page Down and Page Up are swallowed during an edit, so they cannot move the grid
				// to another row.
				case Keys.Next:
				{
					if (EditStarted) return true;
					break;
				}//case Keys.Next:

				case Keys.Prior:
				{
					if (EditStarted) return true;
					break;
				}//case Keys.Prior:

				case Keys.Home:
				{
					if (EditStarted)
					{
						this.SelectionStart = 0;
						return true;
					}
					break;
				}//case Keys.Home:

				case Keys.End:
				{
					if (EditStarted)
					{
						this.SelectionStart = this.Text.Length;
						return true;
					}
					break;
				}//case Keys.End:

				// In multiline mode, Return inserts Environment.NewLine at the caret, keeps any
				// selected text and moves the caret past the break. For example, "abcd" with the
				// caret at 2 becomes "ab", newline, "cd" with the caret at 4. Setting Text also
				// raises TextChanged, so the change is flagged and reported.
				case Keys.Return:
				{
					if (this.Multiline)
					{
						int i = this.SelectionStart;
						if (this.SelectionStart < this.Text.Length)
							this.Text = (this.Text.Substring(0, this.SelectionStart)) + Environment.NewLine + (this.Text.Substring(this.SelectionStart));
						else
							this.Text = this.Text.Substring(0, this.SelectionStart) + Environment.NewLine;
						this.SelectionStart = (i+2);
						return true;
					}
					break;
				}//case Keys.Return:
			}//switch
			return base.ProcessCmdKey(ref m, keyData);
			#endregion
		}//ProcessCmdKey()

		protected override void WndProc(ref Message m)
		{
			// Key-up messages for Tab are dropped before the base control sees them; all other
			// messages pass through.
			if (m.Msg == WM_KEYUP) 
			{
				if ((int)m.WParam == VK_TAB)
					return;
			}
			base.WndProc(ref m);
		}	
	}//internal class DataGridTextBox : TextBox

	public class DataGridTextBoxColumn : DataGridColumnStyle
	{
		internal DataGridTextBox Textbox;
		private BeforeColumnValueChanged _valueChanging;
		/// <summary>
		/// The row of the current edit, set by Edit and sent with each change notification.
		/// </summary>
		private int _rowNum;
		private int yMargin = 1;
		private	bool baseTable =true;

		#region public constructors

		/// <summary>
		/// The four constructors differ only in whether they set the box's Language and DataType;
		/// this one fixes Language to Arabic. All four right-align the column and subscribe to
		/// ReadOnlyChanged and to the box's TextChanged.
		/// </summary>
		public DataGridTextBoxColumn():base()
		{
			this.Textbox = new DataGridTextBox(this);
			this.NullText="";
			this.Textbox.Visible = false;			
			this.Alignment=HorizontalAlignment.Right;
			this.Textbox.Language = KeyboardLanguages.Arabic;

			this.ReadOnlyChanged += new System.EventHandler(this.DataGridTextBoxColumnEx_ReadOnlyChanged);
			this.Textbox.TextChanged   +=new EventHandler(TextChanged);
		}

		public DataGridTextBoxColumn(KeyboardLanguages Lang):base()
		{
			this.Textbox = new DataGridTextBox(this);
			this.NullText="";
			this.Textbox.Visible = false;			
			this.Alignment=HorizontalAlignment.Right;
			this.Textbox.Language = Lang;

			this.ReadOnlyChanged += new System.EventHandler(this.DataGridTextBoxColumnEx_ReadOnlyChanged);
			this.Textbox.TextChanged   +=new EventHandler(TextChanged);
		}

		public DataGridTextBoxColumn(ExType DataType):base()
		{
			this.Textbox = new DataGridTextBox(this);
			this.NullText="";
			this.Textbox.Visible = false;			
			this.Textbox.DataType = DataType;
			this.Alignment=HorizontalAlignment.Right;

			this.ReadOnlyChanged += new System.EventHandler(this.DataGridTextBoxColumnEx_ReadOnlyChanged);
			this.Textbox.TextChanged   +=new EventHandler(TextChanged);
		}

		public DataGridTextBoxColumn(ExType DataType,KeyboardLanguages Lang):base()
		{
			this.Textbox = new DataGridTextBox(this);
			this.NullText="";
			this.Textbox.Visible = false;			
			this.Textbox.DataType = DataType;
			this.Textbox.Language = Lang;
			this.Alignment=HorizontalAlignment.Right;

			this.ReadOnlyChanged += new System.EventHandler(this.DataGridTextBoxColumnEx_ReadOnlyChanged);
			this.Textbox.TextChanged   +=new EventHandler(TextChanged);
		}
		#endregion public constructors

		#region ValueChanging
	
		/// <summary>
		/// Reads the handler from the grid on every call, so the table style's grid must be the
		/// DataGrid type cast to here and its ColumnValChanging must hold a handler, or the call
		/// throws. Text loaded by Edit does not arrive here, because Edit unsubscribes while
		/// loading; typed text and instantText do.
		/// </summary>
		private void TextChanged(object sender, EventArgs e)
		{            
			DataGrid dg=(DataGrid)DataGridTableStyle.DataGrid;
			_valueChanging=dg.ColumnValChanging;
			
			ChangeEventArgs args=new ChangeEventArgs();
			args.ColName=this.MappingName;
			args.RowNo=this._rowNum;
			args.Value=this.Textbox.Text;

			Textbox.ValueChanged=true;
			//notify the container grid of the value change

			_valueChanging( this, args );

		}//private void TextChanged																

		#endregion
		#region Language, DefaultValue properties
		
		public KeyboardLanguages Language
		{
			get
			{
				return Textbox.Language;
			}
			set
			{
				Textbox.Language=value;;
			}
		}

		public ExType DataType
		{
			get
			{
				return Textbox.DataType;
			}
			set
			{
				Textbox.DataType=value;
			}
		}
		
		/// <summary>
		/// Also copies the header into the box's Tag.
		/// </summary>
		public override string HeaderText  
		{
			get 
			{
				return base.HeaderText;
			}
			set 
			{
				base.HeaderText=value;
				Textbox.Tag=value;
			}
		}

		public bool Multiline
		{
			get
			{
				return Textbox.Multiline;
			}
			set
			{
				Textbox.Multiline=value;
			}
		}

		public bool MoreButton
		{
			get
			{
				return Textbox.MoreButton;
			}
			set
			{
				Textbox.MoreButton=value;
			}
		}

		public bool BaseTable
		{
			set
			{
				baseTable = value;
			}
			get
			{
				return baseTable;
			}
		
		}		
public string DefaultValue
		{
			get 
			{
				return Textbox.DefaultValue;
			}
			set 
			{
				Textbox.DefaultValue=value;
			}
		}

		public bool Required
		{
			get 
			{
				return Textbox.Required;
			}
			// The "*" is added or removed only when the value changes.
			set 
			{
				if (value == Textbox.Required) return;
				Textbox.Required=value;
				// Setting true on "Name" gives "Name*", and setting false then restores "Name";
				// both go through HeaderText, so the box's Tag follows.
				if(value)
					HeaderText=HeaderText+"*";
				else if(HeaderText.EndsWith("*"))
					HeaderText=HeaderText.Substring(0,HeaderText.Length-1);
			}
		}

		#endregion

		#region protected events

		private void DataGridTextBoxColumnEx_ReadOnlyChanged(object sender, EventArgs e)
		{
			Textbox.ReadOnly=ReadOnly;
		}

		#endregion protected events

		#region protected methods
		/// <summary>
		/// Moves the box from its old parent into the new grid so it can be drawn over the cells; a
		/// null grid only removes it.
		/// </summary>
		protected override void SetDataGridInColumn(System.Windows.Forms.DataGrid grid)
		{
			if (Textbox.Parent != grid)
			{
				if (Textbox.Parent != null)
					Textbox.Parent.Controls.Remove(Textbox);
				if (grid != null)
					grid.Controls.Add(Textbox);
			}
		}//SetDataGridInColumn()

	
		protected override void Edit(CurrencyManager source,int rowNum,Rectangle bounds,bool readOnly,string instantText,bool cellIsVisible)
		{
			DataGrid dg=(DataGrid)DataGridTableStyle.DataGrid;			
			Textbox.EditStarted=true;
			// The row is updated even when the box is already shown, so later notifications report
			// the row of the latest Edit.
			_rowNum=rowNum;
			// An already visible box is only refocused; its text and ValueChanged stay as they
			// are.
			if( Textbox.Visible)
			{
				Textbox.Focus();
			}
			else
			{
				object obj = GetColumnValueAtRow(source,rowNum);			
				Textbox.TextChanged   -=new EventHandler(TextChanged);
				if( obj == null || obj == System.DBNull.Value )
				{
					// When the column or this call is read-only, the box stays hidden and nothing
					// can be typed.
					if(!ReadOnly && !readOnly)
					{
						Textbox.Bounds=bounds;
						Textbox.Visible=true;
						Textbox.Text=NullText;
					}
				}
				else
				{
					if(!ReadOnly && !readOnly)
					{
						Textbox.Bounds=bounds;
						Textbox.Visible=true;
						Textbox.Text = obj.ToString();
					}
				}
				Textbox.TextChanged   +=new EventHandler(TextChanged);
				if (dg._cellClicked) 
					Textbox.Focus();
				// Cleared after loading, so Commit writes back only changes typed after this point;
				// a repeat Edit of the shown box keeps them.
				Textbox.ValueChanged=false;
			}
			// A character typed on a cell that was not being edited starts the edit with it.
			if (instantText != null && Textbox.Visible)
			{
				Textbox.Text = instantText;
				Textbox.SelectionStart = instantText.Length;
			}
		}//Edit()

		/// <summary>
		/// Hides the box without writing; ValueChanged keeps its value until the next Edit clears
		/// it.
		/// </summary>
		protected override void Abort(int rowNum)
		{			
			Textbox.Hide();
			Textbox.EditStarted=false;
			Textbox.EscapeFlag=false;
		}

		/// <summary>
		/// When the box is hidden, nothing is written. Text that is empty after trimming is stored
		/// as DBNull, and other text is stored untrimmed, so "  " becomes DBNull while " 5 " stays
		/// " 5 ". The method returns true in every case.
		/// </summary>
		protected override bool Commit(System.Windows.Forms.CurrencyManager source, int rowNum)
		{
			if( Textbox.Visible==true)
			{
				Textbox.Hide();
				if(Textbox.ValueChanged)
					if (Textbox.Text.Trim()=="")
						SetColumnValueAtRow(source, rowNum, System.DBNull.Value);
					else
						SetColumnValueAtRow(source, rowNum, Textbox.Text);

				Textbox.EditStarted=false;
				if(Textbox.EscapeFlag)
				{
					Textbox.EscapeFlag=false;
					Textbox.Parent.Focus();
				}
			}
			return true;
		}//Commit()

		/// <summary>
		/// The heights follow the box's PreferredHeight and the preferred size is the box's current
		/// Size, so cells are sized to the editor.
		/// </summary>
		protected override int GetMinimumHeight()
		{
			return Textbox.PreferredHeight;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return Textbox.PreferredHeight;
		}
		
		protected override Size GetPreferredSize(Graphics g, object value)
		{
			return Textbox.Size;
		}
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			Paint(g,bounds,source,rowNum,false);
		}
		/// <summary>
		/// Colors come from the table style's BackColor and ForeColor, so this overload applies no
		/// alternating or selection color.
		/// </summary>
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum,bool alignToRight)
		{
			object val = GetColumnValueAtRow(source, rowNum);
			string Text;				
			
			if (val == null || val==System.DBNull.Value) 
				Text = NullText;
			else
				Text = val.ToString();
			
			// The alignToRight argument is ignored here.
			Brush backBrush=new SolidBrush(base.DataGridTableStyle.BackColor);
			Brush foreBrush =new SolidBrush(base.DataGridTableStyle.ForeColor);
			g.FillRectangle(backBrush, bounds);						              
			g.DrawString(Text, base.DataGridTableStyle.DataGrid.Font,foreBrush,bounds);
			backBrush.Dispose(); foreBrush.Dispose();

		}//Paint()

		/// <summary>
		/// Uses the caller's brushes, which PaintText does not dispose.
		/// </summary>
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
		{
			object val = GetColumnValueAtRow(source, rowNum);
			string Text;				
			
			if (val == null || val==System.DBNull.Value) 
				Text = NullText;
			else
				Text = val.ToString();
			
			this.PaintText(g,bounds,Text, BackBrush,ForeBrush, AlignToRight); 
		}

		private void PaintText(Graphics g, Rectangle TextBounds, string Text, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
		{			
			Rectangle rect = TextBounds;
			StringFormat format = new StringFormat();
			format.SetDigitSubstitution(3073,StringDigitSubstitute.National);
			
			// AlignToRight takes precedence over Alignment: it sets right-to-left direction and
			// leaves the horizontal alignment at its default.
			if (AlignToRight) 
			{
				format.FormatFlags = StringFormatFlags.DirectionRightToLeft;
			} 
			else 
			{
				switch (Alignment) 
				{
					case HorizontalAlignment.Left:
						format.Alignment = StringAlignment.Near;
						break;
					case HorizontalAlignment.Right:
						format.Alignment = StringAlignment.Far;
						break;
					case HorizontalAlignment.Center:
						format.Alignment = StringAlignment.Center;
						break;
				}
			}
			g.FillRectangle(BackBrush, rect);
			// The text is drawn below the vertical margin.
			rect.Offset(0, yMargin);
			rect.Height -= yMargin;
			g.DrawString(Text, base.DataGridTableStyle.DataGrid.Font, ForeBrush, rect, format);
			format.Dispose();
		}//PaintText()

		/// <summary>
		/// A box whose text changed stays visible so Commit can still write the change; an
		/// unchanged box is hidden.
		/// </summary>
		protected override void ConcedeFocus()
		{
			if (!Textbox.ValueChanged)
				Textbox.Hide();
		}//ConcedeFocus()
		#endregion protected methods
	}//public class DataGridTextBoxColumn : DataGridColumnStyle
}//namespace FENLEREN.Infra.UI.Controls.Grid
