using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using FENLEREN.Data;
using FENLEREN.Infra.Tiers;
using FENLEREN.Infra.Tiers.Interfaces;
using FENLEREN.Infra.SequenceManagement;
using FENLEREN.Infra.UI.Controls;
using FENLEREN.Infra.UI.Controls.Enumeration;

#region FENLEREN.Infra.UI.Controls.Grid.DataGridLinkLabelColumn.cs
namespace FENLEREN.Infra.UI.Controls.Grid
{
	#region DataGridLinkLabelColumn
	/// <SUMMARY>
	/// DataGrid link label  column
	/// Inherited from DataGridColumnStyle class
	/// </SUMMARY>
	public class DataGridLinkLabelColumn : DataGridColumnStyle
	{
		/// <SUMMARY>
		/// Displayed the underline text
		/// </SUMMARY>
		private string _text;

		/// <SUMMARY>
		/// Width of cell
		/// </SUMMARY>
		private int _cellWidth = 60;

		/// <SUMMARY>
		/// Height of cell
		/// </SUMMARY>
		private int _cellHeight = 20;

		/// <SUMMARY>
		/// Height of vertical margin
		/// </SUMMARY>
		private int yMargin = 1;

		/// <SUMMARY>
		/// color of text
		/// </SUMMARY>
		private System.Drawing.Color _foreColor = Color.MediumBlue;

		/// <SUMMARY>
		/// If true, the cell content can't be edited
		/// </SUMMARY>
		private bool _readOnly = true;

		/// <SUMMARY>
		/// Required field ( default: false)
		/// </SUMMARY>
		private bool _required = false;

		/// <SUMMARY>
		/// DataGridLinkLabelColumn construcor
		/// </SUMMARY>
		/// <PARAM name="ColName">Column name</PARAM>
		/// <PARAM name="Text">Text to be shown in cell</PARAM>
		public DataGridLinkLabelColumn(string ColName  , string Text)
		{
			// The bound column value is never shown; MappingName only ties this style to a table
			// column.
			this.Text = Text;
			this.MappingName = ColName;
			this.Alignment = HorizontalAlignment.Right;
			this.NullText = "";
		}

		/// <SUMMARY>
		/// Required field
		/// </SUMMARY>
		public bool Required
		{
			get {return _required;}
		}
		/// <SUMMARY>
		/// ReadOnly field 
		/// </SUMMARY>
		public override bool ReadOnly 
		{
			// The setter ignores the given value, so the link column is always read-only.
			set { _readOnly = true; }
			get { return _readOnly; }
		}

		/// <SUMMARY>
		/// Color of text
		/// </SUMMARY>
		public System.Drawing.Color ForeColor 
		{
			set { _foreColor = value; this.Invalidate();}
			get { return _foreColor;}
		}

		/// <SUMMARY>
		/// Displayed text
		/// </SUMMARY>
		public string Text 
		{
			set { _text = value; }
			get { return _text; }
		}

		/// <SUMMARY>
		/// Cell width
		/// </SUMMARY>
		public int CellWidth 
		{
			set { _cellWidth = value; }
			get { return _cellWidth; }
		}

		/// <SUMMARY>
		/// Cell height
		/// </SUMMARY>
		public int CellHeight 
		{
			set { _cellHeight = value; }
			get { return _cellHeight; }
		}

		/// <SUMMARY>
		/// Abort edit progress
		/// </SUMMARY>
		/// <PARAM name="rowNum">Row number</PARAM>
		protected override void Abort(int rowNum)
		{
		}

		/// <SUMMARY>
		/// Method for edit column 
		/// </SUMMARY>
		/// <PARAM name="Source">Ref. to source</PARAM>
		/// <PARAM name="Rownum">Row number</PARAM>
		/// <PARAM name="Bounds">Rectangle envelope</PARAM>
		/// <PARAM name="ReadOnly">Set into readonly mode if True</PARAM>
		/// <PARAM name="InstantText">Displayed text</PARAM>
		/// <PARAM name="CellIsVisible">If it is True then the cell is partially visible</PARAM>
		protected override void Edit(System.Windows.Forms.CurrencyManager Source, int Rownum, System.Drawing.Rectangle Bounds, bool ReadOnly, string InstantText, bool CellIsVisible)
		{
		}

		/// <SUMMARY>
		/// Update content cell after edit
		/// </SUMMARY>
		/// <PARAM name="dataSource">Ref. to datasource</PARAM>
		/// <PARAM name="rowNum">Row number</PARAM>
		/// <RETURNS> Return bool</RETURNS>
		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			return true;
		}

		/// <SUMMARY>
		/// Return minimum height setting
		/// </SUMMARY>
		/// <RETURNS> Return height of cell</RETURNS>
		protected override int GetMinimumHeight()
		{
			return CellHeight;
		}

		/// <SUMMARY>
		/// Return prefered height
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="value">Value</PARAM>
		/// <RETURNS> Return height of cell</RETURNS>
		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return CellHeight;
		}

		/// <SUMMARY>
		/// Return prefered size
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="value">Value</PARAM>
		/// <RETURNS> Return Size</RETURNS>
		protected override System.Drawing.Size GetPreferredSize(Graphics g, object value)
		{
			return new Size(CellWidth , CellHeight);
		}

		/// <SUMMARY>
		/// Paint cell's content
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="Bounds">Rectangle envelope</PARAM>
		/// <PARAM name="Source">Ref. to source</PARAM>
		/// <PARAM name="RowNum">Row number</PARAM>
		protected override void Paint(System.Drawing.Graphics g, Rectangle Bounds, CurrencyManager Source, int RowNum)
		{
			Paint(g, Bounds, Source, RowNum, false);
		}

		/// <SUMMARY>
		/// paint cell's content
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="Bounds">Rectangle envelope</PARAM>
		/// <PARAM name="Source">Ref. to source</PARAM>
		/// <PARAM name="RowNum">Row number</PARAM>
		/// <PARAM name="AlignToRight">Align to Right</PARAM>
		protected override void Paint(System.Drawing.Graphics g, Rectangle Bounds, CurrencyManager Source, int RowNum, bool AlignToRight)
		{
			Brush backBrush		= new SolidBrush(this.DataGridTableStyle.BackColor);
			Brush ForeBrush		= new SolidBrush(ForeColor);
			g.FillRectangle(backBrush, Bounds);
			// Draws the fixed Text, not the cell value, so every row shows the same link text.
			g.DrawString(Text , this.DataGridTableStyle.DataGrid.Font , ForeBrush , Bounds);
			backBrush.Dispose(); ForeBrush.Dispose();
		}
		
		/// <SUMMARY>
		/// Paint cell content
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="Bounds">Rectangle envelope</PARAM>
		/// <PARAM name="Source">Ref. to source</PARAM>
		/// <PARAM name="RowNum">Row number</PARAM>
		/// <PARAM name="BackBrush">Brash set for background</PARAM>
		/// <PARAM name="ForeBrush">Brash set for foreground</PARAM>
		/// <PARAM name="AlignToRight">Align to Right</PARAM>
		protected override void Paint(System.Drawing.Graphics g, Rectangle Bounds, CurrencyManager Source, int RowNum, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
		{
			// The grid's fore brush is ignored; PaintText picks its own colour from ForeColor or
			// white.
			PaintText(g, Bounds, Text, BackBrush, AlignToRight);
		}

		/// <SUMMARY>
		/// Paint method
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="TextBounds">Rectangle envelope</PARAM>
		/// <PARAM name="Text">Text to paint</PARAM>
		/// <PARAM name="BackBrush">Brash set for background</PARAM>
		/// <PARAM name="AlignToRight">Align to Right</PARAM>
		private void PaintText(System.Drawing.Graphics g, System.Drawing.Rectangle TextBounds, string Text, Brush BackBrush, bool AlignToRight)
		{
			Rectangle r = TextBounds;

			StringFormat Format = new StringFormat();
			// 0x0C01 is passed as the language for digit substitution, with national digit shapes
			// requested for numbers in the drawn text.
			Format.SetDigitSubstitution(0x0C01, StringDigitSubstitute.National);
			// In right-to-left mode only the reading direction is set and the column's Alignment
			// is not applied.
			if (AlignToRight==true)
			{
				Format.FormatFlags = StringFormatFlags.DirectionRightToLeft;
			}
			else
			{
				switch (this.Alignment)
				{
					case HorizontalAlignment.Left:
						Format.Alignment = StringAlignment.Near;
						break;
 
					case HorizontalAlignment.Right:
						Format.Alignment = StringAlignment.Far;
						break;
 
					case HorizontalAlignment.Center:
						Format.Alignment = StringAlignment.Center;
						break;
				}				
			}

			g.FillRectangle(BackBrush, r);
			// The text is drawn below the vertical margin.
			r.Offset(0, yMargin);
			r.Height -= yMargin;
			Brush HighlightedForeBrush;
			// Brushes are compared by colour name: when the grid passes its selection colour as
			// background, the text is drawn white so it stays readable on the highlight.
			if (((SolidBrush)BackBrush).Color.Name == this.DataGridTableStyle.SelectionBackColor.Name)
				HighlightedForeBrush = new SolidBrush(Color.White);
			else
				HighlightedForeBrush = new SolidBrush(ForeColor);
			// The link look comes from re-creating the grid font with only the underline style;
			// the grid font's bold or italic styles are not carried over.
			Font f = new Font(DataGridTableStyle.DataGrid.Font.Name, 
				DataGridTableStyle.DataGrid.Font.Size , FontStyle.Underline);
			g.DrawString(Text, f, HighlightedForeBrush, r, Format);
			Format.Dispose(); f.Dispose(); HighlightedForeBrush.Dispose();
		}
	}
	#endregion DataGridLinkLabelColumn

}
#endregion
#region FENLEREN.Infra.UI.Controls.Grid.DataGridLookupCombo.cs
namespace FENLEREN.Infra.UI.Controls.Grid
{
	#region DataGridLookup
	/// <SUMMARY>
	/// DataGrid lookup combo
	/// Inherited from LookupCombo class
	/// </SUMMARY>
	internal class DataGridLookupCombo:LookupCombo 
	{
		/// <summary>
		/// Win32 message and virtual-key codes used to spot the Tab key release in raw messages.
		/// </summary>
		private const int WM_KEYUP = 0x0101;
		private const int VK_TAB   = 0x09;

		/// <SUMMARY>
		/// Reference to column
		/// </SUMMARY>
		protected DataGridLookupColumn column = null;

		/// <SUMMARY>
		/// True if escape key pressed
		/// </SUMMARY>
		public bool EscapeFlag = false;

		/// <SUMMARY>
		/// True if edit progress started
		/// </SUMMARY>
		public bool EditStarted = false;

		/// <SUMMARY>
		/// True, if value changed
		/// </SUMMARY>
		public bool ValueChanged = false;

		/// <SUMMARY>
		/// DataGridLookupCombo constructor
		/// </SUMMARY>
		/// <PARAM name="column">Reference to column</PARAM>
		public DataGridLookupCombo(DataGridLookupColumn column):base()
		{
			this.column = column;
			this.Visible = false;
			this.SelfSupport = false;
			this.BorderStyle = AppearanceStyle.Normal;
			this.PromptProvider.MandatorySign = false;
			this.Changed	+= new EventHandler(Lookup_Changed);
		}
		
		/// <SUMMARY>
		/// Set ValueChanged to True, when Value changed
		/// </SUMMARY>
		private void Lookup_Changed(object sender, EventArgs e)
		{
			ValueChanged = true;
		}

		/// <SUMMARY>
		/// When user click on DataGridLookupCombo, EditStarted is set on true
		/// </SUMMARY>
		/// <PARAM name="e">Attributes</PARAM>
		protected override void OnClick(EventArgs e)
		{
			this.EditStarted = true;
			base.OnClick(e);
		}

		/// <SUMMARY>
		/// Notify the column that editing started, when DataGridLookupCombo has a value
		/// </SUMMARY>
		/// <PARAM name="e">Attributes</PARAM>
		protected override void OnValidated(EventArgs e)
		{
			// Only a visible picker holding a non-empty value tells the grid that editing started,
			// so an untouched or empty picker does not dirty the row.
			if (this.Visible && this.Value.ToString()!="")
			{
				EditStarted = true;
				((IDataGridColumnStyleEditingNotificationService)column).ColumnStartedEditing(this);
			}
			base.OnValidated (e);
		}

		/// <SUMMARY>
		/// Consume the tab
		/// </SUMMARY>
		/// <PARAM name="m">Reference to message</PARAM>
		protected override bool ProcessKeyPreview(ref Message m)
		{
			if (m.Msg == WM_KEYUP)
			{
				// Swallowing the Tab key-up keeps it from reaching the picker's inner controls,
				// leaving Tab handling to the grid.
				if ((int)m.WParam== VK_TAB)
					return true; 
			}
			return base.ProcessKeyPreview(ref m);
		}
		
		/// <SUMMARY>
		/// Override base method 
		/// </SUMMARY>
		/// <PARAM name="m">Reference to message</PARAM>
		protected override bool ProcessKeyMessage(ref Message m)
		{
			System.Windows.Forms.Keys val;

			val = (Keys)(int)m.WParam;

			#region case val
			switch (val)
			{
				#region case Keys.Escape
				// Escape is only recorded here; Commit reads EscapeFlag afterwards to hand focus
				// back to the grid.
				case Keys.Escape:
				{
					this.EscapeFlag = true;
					return true; // Jump out.
				}
				#endregion case Keys.Escape
				default:
					break;
			}
			#endregion case val

			return base.ProcessKeyMessage(ref m);
		}

		/// <SUMMARY>
		/// Process function key
		/// </SUMMARY>
		/// <PARAM name="m">Reference to message</PARAM>
		/// <PARAM name="keyData">Key pressed</PARAM>
		protected override bool ProcessCmdKey(ref Message m, Keys keyData)
		{
			Keys val;
			val = keyData;
			#region case val
			switch (val)
			{
				#region case Keys.F2
				// F2 marks the edit as started and is consumed, matching the grid's usual
				// begin-edit key.
				case Keys.F2:
				{
					this.EditStarted = true;
					return true; 
				}
				#endregion case Keys.F2
				default:
					break;
			}
			#endregion case val

			val = keyData;
			// Modifier bits are stripped so Shift/Ctrl/Alt with PageUp/PageDown are caught too.
			val = (val & ~(Keys.Shift | Keys.Control | Keys.Alt));
			switch (val)
			{
				case Keys.Next:
					// Once editing has started, page keys are consumed so they do not move the
					// grid to another row mid-edit.
					if (this.EditStarted) return true;
					break;
				case Keys.Prior:
					if (this.EditStarted) return true;
					break;
			}
			// Go to the base
			return base.ProcessCmdKey(ref m, keyData);
		}
	}
	#endregion DataGridLookup
}
#endregion
#region FENLEREN.Infra.UI.Controls.Grid.DataGridLookupColumn.cs
namespace FENLEREN.Infra.UI.Controls.Grid
{
    #region DataGridLookupColumn
    /// <SUMMARY>
	/// DataGrid lookup column
	/// Inherited from DataGridColumnStyle class
	/// </SUMMARY>
	public class DataGridLookupColumn : DataGridColumnStyle
	{
		/// <SUMMARY>
		/// Name of code field
		/// </SUMMARY>
		private string codeField;

		/// <SUMMARY>
		/// Name of text field
		/// </SUMMARY>
		private string textField;
				
		/// <SUMMARY>
		/// Changed delegate
		/// </SUMMARY>
		private BeforeColumnValueChanged _valueChanging;

		/// <SUMMARY>
		/// Row number
		/// </SUMMARY>
		private int _rowNum;

		/// <SUMMARY>
		/// Grid's data table
		/// </SUMMARY>
		private DataTable dtGrid;

		/// <SUMMARY>
		/// Reference to DataGridLookupCombo
		/// </SUMMARY>
		internal DataGridLookupCombo LookupCombo;

		/// <SUMMARY>
		/// Height of vertical margin
		/// </SUMMARY>
		private int yMargin = 1;

		/// <SUMMARY>
		/// DataGridLookupColumn constructor
		/// </SUMMARY>
		public DataGridLookupColumn ():base()
		{
			LookupCombo = new DataGridLookupCombo(this);
			LookupCombo.Visible = false;
			this.Alignment = HorizontalAlignment.Right;
			this.NullText = "";
			this.LookupCombo.Changed += new EventHandler(LookupComboChanged);
		}
		/// <SUMMARY>
		/// DataGridLookupColumn constructor
		/// </SUMMARY>
		public DataGridLookupColumn (IBusinessFacadeLayerBase Service , string CodeMember, string TextMember, string ValueMember,ColumnDescriptorCollection Columns)
		{
			LookupCombo = new DataGridLookupCombo(this);
			LookupCombo.Visible = false;
			LookupCombo.Service = Service;
			LookupCombo.CodeMember = CodeMember;
			LookupCombo.TextMember = TextMember;
			LookupCombo.ValueMember = ValueMember;
			LookupCombo.Columns = Columns;
			this.Alignment = HorizontalAlignment.Right;
			this.NullText = "";
			this.LookupCombo.Changed += new EventHandler(LookupComboChanged);
		}
		/// <SUMMARY>
		/// DataGridLookupColumn constructor
		/// </SUMMARY>
		public DataGridLookupColumn(IBusinessFacadeLayerBase Service , string CodeMember, string TextMember, string ValueMember,ColumnDescriptorCollection Columns,Criteria Condition)
		{
			LookupCombo = new DataGridLookupCombo(this);
			LookupCombo.Visible = false;
			LookupCombo.Service = Service;
			LookupCombo.CodeMember = CodeMember;
			LookupCombo.TextMember = TextMember;
			LookupCombo.ValueMember = ValueMember;
			LookupCombo.Columns = Columns;
			LookupCombo.Criteria = Condition;
			this.Alignment = HorizontalAlignment.Right;
			this.NullText = "";
			this.LookupCombo.Changed += new EventHandler(LookupComboChanged);
		}

		/// <SUMMARY>
		/// When Value changed call ChangedDelegate
		/// </SUMMARY>
		private void LookupComboChanged(object sender, EventArgs e)
		{
			DataGrid dg = (DataGrid)this.DataGridTableStyle.DataGrid;
			// The handler is read from the grid on each change, so it must be set on the grid
			// before the value first changes; a null handler throws here.
			_valueChanging = dg.ColumnValChanging;
			ChangeEventArgs  args = new ChangeEventArgs();
			args.ColName =this.MappingName;
			// _rowNum is the row last given to Edit, so the event reports the row being edited,
			// not the one painted.
			args.RowNo = _rowNum;
			args.Value = LookupCombo.Value;
			_valueChanging(this , args);
		}

		/// <SUMMARY>
		/// Get/Set column (lovdefinion) 
		/// </SUMMARY>
		public ColumnDescriptorCollection LookupColumns
		{
			get{ return this.LookupCombo.Columns;}
			set {this.LookupCombo.Columns = value;}
		}

		/// <SUMMARY>
		/// Gets LookupCombo.Value
		/// </SUMMARY>
		public object Value
		{
			get { return this.LookupCombo.Value; }
		}

		/// <SUMMARY>
		/// Gets and sets Required field
		/// </SUMMARY>
		public bool Required
		{
			set 
			{
				// The "*" is added or removed only when the value changes.
				if (value == this.LookupCombo.Required) return;
				this.LookupCombo.Required = value;
				if (value)
				{
					this.HeaderText = this.HeaderText + "*";
				}
				else if (this.HeaderText.EndsWith("*"))
				    this.HeaderText = this.HeaderText.Substring(0 , this.HeaderText.Length-1); 
			}
			get {return this.LookupCombo.Required;}
		}
		/// <SUMMARY>
		/// Self support set/get 
		/// </SUMMARY>
		public bool SelfSupport
		{
			set {this.LookupCombo.SelfSupport = value;}
			get {return this.LookupCombo.SelfSupport;}
		}
		/// <SUMMARY>
		/// The way to display information
		/// </SUMMARY>
		public LovStyle LovStyle
		{
			set {this.LookupCombo.LovStyle = value;}
			get {return this.LookupCombo.LovStyle;}
		}
		/// <SUMMARY>
		/// CodeField set/get
		/// </SUMMARY>
		public string CodeField
		{
			set { codeField = value;}
			get { return codeField;}
		}

		/// <SUMMARY>
		/// TextField set/get
		/// </SUMMARY>
		public string TextField
		{
			set { textField = value;}
			get { return textField;}
		}
		/// <SUMMARY>
		/// Get/Set null text display
		/// </SUMMARY>
		public string NullDisplayText
		{
			set { this.LookupCombo.NullDisplayText = value;}
			get { return this.LookupCombo.NullDisplayText;}
		}
		/// <SUMMARY>
		/// SetDataGridInColumn add combo to grid
		/// </SUMMARY>
		/// <PARAM name="grid">Ref. to grid</PARAM>
		protected override void SetDataGridInColumn(System.Windows.Forms.DataGrid grid)
		{
			// The picker must be a child of the grid that owns this column so it can be placed
			// over a cell; it moves when the column is attached to another grid, and stays
			// unparented when the grid is null.
			if(this.LookupCombo.Parent!=grid)
			{
				if (this.LookupCombo.Parent != null)
					this.LookupCombo.Parent.Controls.Remove(this.LookupCombo);
				if(grid != null)
					grid.Controls.Add(this.LookupCombo);
			}
		}

		/// <SUMMARY>
		/// Edit cell
		/// </SUMMARY>
		/// <PARAM name="source">CurrecyManager Ref.</PARAM>
		/// <PARAM name="rowNum">Row number</PARAM>
		/// <PARAM name="bounds">Rectangle envelope</PARAM>
		/// <PARAM name="readOnly">Set into readonly mode if True</PARAM>
		/// <PARAM name="instantText">Displayed text</PARAM>
		/// <PARAM name="cellIsVisible">If it is True then the cell is partially visible</PARAM>
		protected override void Edit(CurrencyManager source , int rowNum , Rectangle bounds, 
			bool readOnly, string instantText,bool cellIsVisible)
		{
			DataGrid dg = (DataGrid)this.DataGridTableStyle.DataGrid;
			// The grid's DataSource must be a DataTable; rowNum is used as an index into its
			// DefaultView, so the grid must show the rows in that view's order.
			dtGrid = (DataTable)this.DataGridTableStyle.DataGrid.DataSource;
			this._rowNum = rowNum;
			// A second Edit call on the same open picker only refocuses it, keeping what the user
			// typed.
			if (LookupCombo.Visible)
			{
				LookupCombo.Focus();
			}
			else
			{
				Object value = GetColumnValueAtRow(source , rowNum);

				LookupCombo.Location = bounds.Location;

				#region if(LovStyle == LovStyle.CodeTitle)
				if (this.LovStyle == LovStyle.CodeTitle)
				{
					// Code/title and default styles split the cell one third to code and two
					// thirds to title: a 90-pixel cell gives 30 and 60 pixels.
					LookupCombo.TextWidth = 2 * bounds.Width / 3;
					LookupCombo.CodeWidth = bounds.Width / 3;
				}
				#endregion

				#region else if(LovStyle == LovStyle.CodeOnly)
				else if(LovStyle == LovStyle.CodeOnly)
				{
					LookupCombo.CodeWidth= bounds.Width;
					LookupCombo.TextWidth= 0;
				}
				#endregion

				#region else if(LovStyle == LovStyle.TitleOnly)
				else if(LovStyle == LovStyle.TitleOnly)
				{
					LookupCombo.TextWidth= bounds.Width;
					LookupCombo.CodeWidth = 0;
				}
				#endregion
				else if(LovStyle == LovStyle.Default)
				{
					LookupCombo.TextWidth = 2 * bounds.Width / 3;
					LookupCombo.CodeWidth = bounds.Width / 3;
				}
				// The change handler is removed while the picker is loaded from the row, so
				// filling it does not raise a value-changed event back to the grid.
				LookupCombo.Changed	-= new EventHandler(LookupComboChanged);
			
				#region if (value == System.DBNull.Value)
				if (value == System.DBNull.Value)
				{
					// Read-only columns fill the picker but never show it, so Commit's Visible
					// check then writes nothing.
					if (!(ReadOnly || readOnly))
						LookupCombo.Visible = true;
					LookupCombo.Value = System.DBNull.Value;
					if (!SelfSupport)
					{
						// Without self support the picker cannot look up code and title itself, so
						// they are copied from the row's CodeField and TextField columns.
						LookupCombo.CodeValue = "";
						LookupCombo.TextValue = LookupCombo.NullDisplayText;
					}
				}
				#endregion if (value == System.DBNull.Value)

				else
				{
					if (!(ReadOnly || readOnly))
						LookupCombo.Visible = true;
					LookupCombo.Value = value;
					if (!SelfSupport)
					{
						LookupCombo.CodeValue = dtGrid.DefaultView[rowNum][ this.CodeField].ToString() ;
						LookupCombo.TextValue = dtGrid.DefaultView[rowNum][ this.TextField].ToString() ;
					}
				}
				LookupCombo.Changed	+= new EventHandler(LookupComboChanged);
				// Cleared after loading so only the user's own changes count in ConcedeFocus and
				// Commit.
				LookupCombo.ValueChanged = false;
				if(dg._cellClicked)
					LookupCombo.Focus();

			}
		}
		/// <SUMMARY>
		/// Hide combo
		/// </SUMMARY>
		protected override void ConcedeFocus()
		{
			// A picker with unsaved changes stays visible on focus loss so Commit can still write
			// them.
			if (!LookupCombo.ValueChanged)
				LookupCombo.Hide();
		}
		/// <SUMMARY>
		/// Abort edit progress
		/// </SUMMARY>
		/// <PARAM name="rowNum">Row number</PARAM>
		protected override void Abort(int rowNum)
		{
			LookupCombo.Hide();
			LookupCombo.EditStarted = false;
			LookupCombo.EscapeFlag = false;
		}
		/// <SUMMARY>
		/// Update content cell after edit
		/// </SUMMARY>
		/// <PARAM name="source">Ref. to CurrecyManager</PARAM>
		/// <PARAM name="rowNum">Row number</PARAM>
		/// <RETURNS> Return bool</RETURNS>
		protected override bool Commit(CurrencyManager source, int rowNum)
		{
			dtGrid = (DataTable)this.DataGridTableStyle.DataGrid.DataSource;
			if (LookupCombo.Visible)
			{
				if (LookupCombo.ValueChanged)
				{
					// An empty picker value is saved as DBNull, and then code and title columns
					// are left as they were.
					if (LookupCombo.Value.ToString() == "")
						SetColumnValueAtRow(source , rowNum , System.DBNull.Value);
					else
					{
						SetColumnValueAtRow(source , rowNum , LookupCombo.Value);
						if (SelfSupport)
						{
							// Self-supporting columns keep their code and title in companion
							// columns named MappingName plus "Code" and "Title", which the table
							// must contain.
							dtGrid.DefaultView[rowNum][this.MappingName+"Code"]= LookupCombo.CodeValue;
							dtGrid.DefaultView[rowNum][this.MappingName+"Title"]= LookupCombo.TextValue;
						}
						else
						{
							dtGrid.DefaultView[rowNum][this.CodeField]= LookupCombo.CodeValue;
							dtGrid.DefaultView[rowNum][this.TextField]= LookupCombo.TextValue;
						}
					}
				}
				LookupCombo.Hide();
				LookupCombo.EditStarted = false;
				// After Escape, focus goes back to the grid so keys reach it again instead of the
				// hidden picker.
				if (LookupCombo.EscapeFlag)
				{
					LookupCombo.EscapeFlag = false;
					LookupCombo.Parent.Focus();
				}
			}
			// Always reports success, so the grid never keeps the cell in edit on a failed write.
			return true;
		}

		/// <SUMMARY>
		/// Return minimum height setting
		/// </SUMMARY>
		/// <RETURNS> Return height of cell</RETURNS>
		protected override int GetMinimumHeight()
		{
			// Row height follows the picker's height so the picker fits over the cell when shown.
			return this.LookupCombo.Height;
		}

		/// <SUMMARY>
		/// Return prefered height
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="value">Value</PARAM>
		/// <RETURNS> Return height of cell</RETURNS>
		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return this.LookupCombo.Height;
		}
        /// <SUMMARY>
		/// Return prefered size
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="value">Value</PARAM>
		/// <RETURNS> Return Size</RETURNS>
		protected override System.Drawing.Size GetPreferredSize(Graphics g, object value)
		{
			return this.LookupCombo.Size;
		}

		/// <SUMMARY>
		/// Paint cell's content
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="bounds">Rectangle envelope</PARAM>
		/// <PARAM name="source">Ref. to CurrecyManager</PARAM>
		/// <PARAM name="rowNum">Row number</PARAM>
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			Paint(g, bounds, source, rowNum, false);
		}

		/// <SUMMARY>
		/// paint cell's content
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="bounds">Rectangle envelope</PARAM>
		/// <PARAM name="source">Ref. to CurrecyManager</PARAM>
		/// <PARAM name="rowNum">Row number</PARAM>
		/// <PARAM name="AlignToRight">Align to Right</PARAM>
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			Object value = GetColumnValueAtRow(source, rowNum);
			string display;
			dtGrid = (DataTable)this.DataGridTableStyle.DataGrid.DataSource;
			if (value == null || value == System.DBNull.Value)
				display = NullText;
			else if (!SelfSupport)
			{
				#region if(LovStyle == LovStyle.CodeTitle)
				// Default style shows the same text as code/title: title, a dash, then code.
				if (this.LovStyle == LovStyle.CodeTitle || this.LovStyle == LovStyle.Default)
					display = dtGrid.DefaultView[rowNum][this.TextField].ToString() +" - "+ dtGrid.DefaultView[rowNum][this.CodeField].ToString();
				#endregion

				#region else if(LovStyle == LovStyle.CodeOnly)
				else if(LovStyle == LovStyle.CodeOnly)
					display = dtGrid.DefaultView[rowNum][this.CodeField].ToString();
				#endregion

				#region else if(LovStyle == LovStyle.TitleOnly)
				else if(LovStyle == LovStyle.TitleOnly)
					display = dtGrid.DefaultView[rowNum][this.TextField].ToString();
				#endregion

				else
					display = "";
			}
			else
			{
				// On first paint of a row with an empty companion code column, the picker resolves
				// code and title from the value and caches them in the row, so later paints skip
				// the lookup. Painting therefore writes to the table and moves the picker's value, so
				// it waits while the picker is shown for editing a cell.
				if (dtGrid.DefaultView[rowNum][this.MappingName+"Code"]==System.DBNull.Value && !LookupCombo.Visible)
				{
					LookupCombo.Value = value;
					dtGrid.DefaultView[rowNum][this.MappingName+"Code"]= LookupCombo.CodeValue;
					dtGrid.DefaultView[rowNum][this.MappingName+"Title"]= LookupCombo.TextValue;
				}

				#region if(LovStyle == LovStyle.CodeTitle)
				if (this.LovStyle == LovStyle.CodeTitle || this.LovStyle == LovStyle.Default)
					display = dtGrid.DefaultView[rowNum][this.MappingName+"Title"]?.ToString()+" - "+dtGrid.DefaultView[rowNum][this.MappingName+"Code"]?.ToString();
				#endregion

				#region else if(LovStyle == LovStyle.CodeOnly)
				else if(LovStyle == LovStyle.CodeOnly)
					display = dtGrid.DefaultView[rowNum][this.MappingName+"Code"].ToString();
				#endregion

				#region else if(LovStyle == LovStyle.TitleOnly)
				else if(LovStyle == LovStyle.TitleOnly)
					display = dtGrid.DefaultView[rowNum][this.MappingName+"Title"].ToString();
				#endregion

				else
					display = "";
			}
			Brush backBrush		= new SolidBrush(this.DataGridTableStyle.BackColor);
			Brush foreBrush		= new SolidBrush(this.DataGridTableStyle.ForeColor);
			g.FillRectangle(backBrush, bounds);
			g.DrawString(display, this.DataGridTableStyle.DataGrid.Font, foreBrush, bounds);
			backBrush.Dispose(); foreBrush.Dispose();

		}
		/// <SUMMARY>
		/// Paint cell content
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="bounds">Rectangle envelope</PARAM>
		/// <PARAM name="source">Ref. to CurrecyManager</PARAM>
		/// <PARAM name="rowNum">Row number</PARAM>
		/// <PARAM name="BackBrush">Brash set for background</PARAM>
		/// <PARAM name="ForeBrush">Brash set for foreground</PARAM>
		/// <PARAM name="AlignToRight">Align to Right</PARAM>
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
		{
			dtGrid = (DataTable)this.DataGridTableStyle.DataGrid.DataSource;
			Object value = GetColumnValueAtRow(source, rowNum);
			string display ="";
			// Null cells show NullText, which the constructors set to an empty string.
			if (value == null || value == System.DBNull.Value)
				display = NullText;
			else if (!SelfSupport)
			{
				#region if(LovStyle == LovStyle.CodeTitle)
				if (this.LovStyle == LovStyle.CodeTitle || this.LovStyle == LovStyle.Default)
					display = dtGrid.DefaultView[rowNum][this.TextField].ToString() +" - "+ dtGrid.DefaultView[rowNum][this.CodeField].ToString();
				#endregion

				#region else if(LovStyle == LovStyle.CodeOnly)
				else if(LovStyle == LovStyle.CodeOnly)
					display = dtGrid.DefaultView[rowNum][this.CodeField].ToString();
				#endregion

				#region else if(LovStyle == LovStyle.TitleOnly)
				else if(LovStyle == LovStyle.TitleOnly)
					display = dtGrid.DefaultView[rowNum][this.TextField].ToString();
				#endregion

				else
					display = "";
			}
			else if (SelfSupport)
			{
				if (dtGrid.DefaultView[rowNum][this.MappingName+"Code"]==System.DBNull.Value && !LookupCombo.Visible)
				{
					LookupCombo.Value = value;
					dtGrid.DefaultView[rowNum][this.MappingName+"Code"]= LookupCombo.CodeValue;
					dtGrid.DefaultView[rowNum][this.MappingName+"Title"]= LookupCombo.TextValue;
				}
				#region if(LovStyle == LovStyle.CodeTitle)
				if (this.LovStyle == LovStyle.CodeTitle || this.LovStyle == LovStyle.Default)
					display = dtGrid.DefaultView[rowNum][this.MappingName+"Title"]?.ToString()+" - "+dtGrid.DefaultView[rowNum][this.MappingName+"Code"]?.ToString();
				#endregion

				#region else if(LovStyle == LovStyle.CodeOnly)
				else if(LovStyle == LovStyle.CodeOnly)
					display = dtGrid.DefaultView[rowNum][this.MappingName+"Code"].ToString();
				#endregion

				#region else if(LovStyle == LovStyle.TitleOnly)
				else if(LovStyle == LovStyle.TitleOnly)
					display = dtGrid.DefaultView[rowNum][this.MappingName+"Title"].ToString();
				#endregion

				else
					display = "";
			}

			// This overload uses the grid's brushes, so selection colours apply here but not in
			// the shorter overloads.
			PaintText(g, bounds, display, BackBrush, ForeBrush, AlignToRight);
		}
		/// <SUMMARY>
		/// Paint method
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="TextBounds">Rectangle envelope</PARAM>
		/// <PARAM name="text">Text to paint</PARAM>
		/// <PARAM name="BackBrush">Brash set for background</PARAM>
		/// <PARAM name="ForeBrush">Brash set for foreground</PARAM>
		/// <PARAM name="AlignToRight">Align to Right</PARAM>
		private void PaintText(Graphics g, Rectangle TextBounds, string Text, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
		{
			Rectangle r = TextBounds;

			StringFormat Format = new StringFormat();
			Format.SetDigitSubstitution(0x0C01, StringDigitSubstitute.National);
			if (AlignToRight == true)
			{
				Format.FormatFlags = StringFormatFlags.DirectionRightToLeft;
			}
			else
			{
				switch (this.Alignment)
				{
					case HorizontalAlignment.Left:
						Format.Alignment = StringAlignment.Near;
						break;
 
					case HorizontalAlignment.Right:
						Format.Alignment = StringAlignment.Far;
						break;
 
					case HorizontalAlignment.Center:
						Format.Alignment = StringAlignment.Center;
						break;
				}
			}
			g.FillRectangle(BackBrush, r);
			// The margin shifts r after it is filled, so the text is drawn below it.
			r.Offset(0, yMargin);
			r.Height -= yMargin;
			
			g.DrawString(Text, this.DataGridTableStyle.DataGrid.Font, ForeBrush, r, Format);
			Format.Dispose();
		}	
	}
	#endregion DataGridLookupColumn
}
#endregion
#region FENLEREN.Infra.UI.Controls.Grid.DataGridPictureColumn.cs
namespace FENLEREN.Infra.UI.Controls.Grid
{
	#region DataGridPictureColumn
	/// <SUMMARY>
	/// DataGrid picture column
	/// Inherited from DataGridColumnStyle class
	/// </SUMMARY>
	public class DataGridPictureColumn : DataGridColumnStyle
	{
		/// <SUMMARY>
		/// Width of cell
		/// </SUMMARY>
		private int _cellWidth		= 60;
		
		/// <SUMMARY>
		/// Height of cell
		/// </SUMMARY>
		private int _cellHeight		= 20;
		
		/// <SUMMARY>
		/// If true, the cell content can't be edited
		/// </SUMMARY>
		private bool _readOnly      = true;
		
		/// <SUMMARY>
		///  Required field ( default: false)
		/// </SUMMARY>
		private bool _required		= false;

		/// <SUMMARY>
		/// DataGridPictureColumn constructor
		/// </SUMMARY>
		public DataGridPictureColumn()
		{
			this.NullText = "";
		}

		/// <SUMMARY>
		/// Required field
		/// </SUMMARY>
		public bool Required
		{
			get {return _required;}
		}
		
		/// <SUMMARY>
		/// ReadOnly field 
		/// </SUMMARY>
		public override bool ReadOnly 
		{
			// The setter ignores the given value, so this column is always read-only and
			// Edit/Commit never change the data.
			set { _readOnly = true; }
			get { return _readOnly; }
		}
		
		/// <SUMMARY>
		/// Cell width
		/// </SUMMARY>
		public int CellWidth 
		{
			set { _cellWidth = value; }
			get { return _cellWidth; }
		}

		/// <SUMMARY>
		/// Cell height
		/// </SUMMARY>
		public int CellHeight 
		{
			set { _cellHeight = value; }
			get { return _cellHeight; }
		}
		
		/// <SUMMARY>
		/// Abort edit progress
		/// </SUMMARY>
		/// <PARAM name="rowNum">Row number</PARAM>
		protected override void Abort(int rowNum)
		{
		}

		/// <SUMMARY>
		/// Method for edit column 
		/// </SUMMARY>
		/// <PARAM name="Source">Ref. to source</PARAM>
		/// <PARAM name="Rownum">Row number</PARAM>
		/// <PARAM name="Bounds">Rectangle envelope</PARAM>
		/// <PARAM name="ReadOnly">Set into readonly mode if True</PARAM>
		/// <PARAM name="InstantText">Displayed text</PARAM>
		/// <PARAM name="CellIsVisible">If it is True then the cell is partially visible</PARAM>
		protected override void Edit(System.Windows.Forms.CurrencyManager Source, int Rownum, System.Drawing.Rectangle Bounds, bool ReadOnly, string InstantText, bool CellIsVisible)
		{
		}
		
		/// <SUMMARY>
		/// Update content cell after edit
		/// </SUMMARY>
		/// <PARAM name="dataSource">Ref. to datasource</PARAM>
		/// <PARAM name="rowNum">Row number</PARAM>
		/// <RETURNS> Return bool</RETURNS> 
		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			return true;
		}

		/// <SUMMARY>
		/// Return minimum height setting
		/// </SUMMARY>
		/// <RETURNS>Return height of cell</RETURNS>
		protected override int GetMinimumHeight()
		{
			return CellHeight;
		}

		/// <SUMMARY>
		/// Return prefered height
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="value">Value</PARAM>
		/// <RETURNS> Return height of cell</RETURNS>
		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return CellHeight;
		}

		/// <SUMMARY>
		/// Return prefered size
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="value">Value</PARAM>
		/// <RETURNS> Return Size</RETURNS>
		protected override System.Drawing.Size GetPreferredSize(Graphics g, object value)
		{
			return new Size(CellWidth , CellHeight);
		}

		/// <SUMMARY>
		/// Paint cell's content
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="Bounds">Rectangle envelope</PARAM>
		/// <PARAM name="Source">Ref. to source</PARAM>
		/// <PARAM name="RowNum">Row number</PARAM>
		protected override void Paint(System.Drawing.Graphics g, Rectangle Bounds, CurrencyManager Source, int RowNum)
		{
			SolidBrush backBrush		= new SolidBrush(Color.White);
			// A null cell is filled white and nothing else; any non-null value must be a byte
			// array or the cast below throws.
			if (this.GetColumnValueAtRow(Source , RowNum) == System.DBNull.Value)
			{
				g.FillRectangle(backBrush , Bounds.X , Bounds.Y , Bounds.Width , Bounds.Height );
			}
			else
			{
				Bitmap bmp = ExtractImageFromOleContainer((Byte[])this.GetColumnValueAtRow(Source , RowNum));
				g.FillRectangle(backBrush , Bounds.X , Bounds.Y , Bounds.Width , Bounds.Height );
				// A negative difference means the image is wider than the cell; it is then scaled
				// into the full cell rectangle. Height is not compared, so a narrow but tall image
				// is drawn at full height from the cell top.
				if (Bounds.Width - bmp.Width < 0)
					g.DrawImage(bmp , new Rectangle(Bounds.X , Bounds.Y , Bounds.Width , Bounds.Height) , 0 , 0 , bmp.Width , bmp.Height , GraphicsUnit.Pixel);
				else
					g.DrawImage(bmp , Bounds.X + ((Bounds.Width  - bmp.Width) >> 1 ) , Bounds.Y , bmp.Width , bmp.Height);
				bmp.Dispose();
			}
			backBrush.Dispose();
		}

		/// <SUMMARY>
		/// paint cell's content
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="Bounds">Rectangle envelope</PARAM>
		/// <PARAM name="Source">Ref. to source</PARAM>
		/// <PARAM name="RowNum">Row number</PARAM>
		/// <PARAM name="AlignToRight">Align to Right</PARAM>
		protected override void Paint(System.Drawing.Graphics g, Rectangle Bounds, CurrencyManager Source, int RowNum, bool AlignToRight)
		{
			SolidBrush backBrush		= new SolidBrush(Color.White);
			if (this.GetColumnValueAtRow(Source , RowNum) == System.DBNull.Value)
			{
				g.FillRectangle(backBrush , Bounds.X , Bounds.Y , Bounds.Width , Bounds.Height );
			}
			else
			{
				Bitmap bmp = ExtractImageFromOleContainer((Byte[])this.GetColumnValueAtRow(Source , RowNum));
				g.FillRectangle(backBrush , Bounds.X , Bounds.Y , Bounds.Width , Bounds.Height );
				if (Bounds.Width - bmp.Width < 0)
					g.DrawImage(bmp , new Rectangle(Bounds.X , Bounds.Y , Bounds.Width , Bounds.Height) , 0 , 0 , bmp.Width , bmp.Height , GraphicsUnit.Pixel);
				else
					g.DrawImage(bmp , Bounds.X + ((Bounds.Width  - bmp.Width) >> 1 ) , Bounds.Y , bmp.Width , bmp.Height);
				bmp.Dispose();
			}
			backBrush.Dispose();
		}
		/// <SUMMARY>
		/// Paint cell content
		/// </SUMMARY>
		/// <PARAM name="g">Grap</PARAM>
		/// <PARAM name="Bounds">Rectangle envelope</PARAM>
		/// <PARAM name="Source">Ref. to source</PARAM>
		/// <PARAM name="RowNum">Row number</PARAM>
		/// <PARAM name="BackBrush">Brash set for background</PARAM>
		/// <PARAM name="ForeBrush">Brash set for foreground</PARAM>
		/// <PARAM name="AlignToRight">Align to Right</PARAM>
		protected override void Paint(System.Drawing.Graphics g, Rectangle Bounds, CurrencyManager Source, int RowNum, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
		{
			// This overload paints with the grid-supplied background brush, so selected rows keep
			// the selection colour, unlike the two overloads above that always use white.
			if (this.GetColumnValueAtRow(Source , RowNum) == System.DBNull.Value)
			{
				g.FillRectangle(BackBrush , Bounds.X , Bounds.Y , Bounds.Width , Bounds.Height );
			}
			else
			{
				Bitmap bmp = ExtractImageFromOleContainer((Byte[])this.GetColumnValueAtRow(Source , RowNum));
				g.FillRectangle(BackBrush , Bounds.X , Bounds.Y , Bounds.Width , Bounds.Height );
				if (Bounds.Width - bmp.Width < 0)
					g.DrawImage(bmp , new Rectangle(Bounds.X , Bounds.Y , Bounds.Width , Bounds.Height) , 0 , 0 , bmp.Width , bmp.Height , GraphicsUnit.Pixel);
				else
					g.DrawImage(bmp , Bounds.X + ((Bounds.Width  - bmp.Width) >> 1 ) , Bounds.Y , bmp.Width , bmp.Height);
				bmp.Dispose();
			}

		}

		
		/// <SUMMARY>
		/// Extract image from byte array
		/// </SUMMARY>
		/// <PARAM name="Data">Array</PARAM>
		/// <RETURNS> Return Bitmap</RETURNS>
		private Bitmap ExtractImageFromOleContainer(Byte [] Data)
		{
			// Fallback images come from the "DataGridColumnStyles.Resource" resource set in this
			// column's own assembly; the lookup is by the name "Error".
			ResourceManager resources = new System.Resources.ResourceManager("DataGridColumnStyles.Resource", this.GetType().Assembly);
			Byte [] tempData = new Byte[Data.Length];
			MemoryStream ms = null;

			// Only blobs starting with the bytes 0x15 0x1C are treated as OLE-wrapped images; any
			// other leading bytes get the "Error" resource image. A blob shorter than two bytes
			// throws here instead.
			if (Data[0] == 0x15 && Data[1] == 0x1C)
			{
				try
				{
					// First try skips a 78-byte header and decodes the rest as an image. tempData
					// keeps the full length, so the tail past Data.Length-78 stays zero; the image
					// decoder reads only what its own format needs from the front.
					Buffer.BlockCopy(Data, 78, tempData, 0, Data.Length-78);
					// The stream is not disposed because a Bitmap built from a stream needs that
					// stream to stay open for the bitmap's lifetime; Paint disposes the bitmap after
					// drawing it, and the stream, plain memory, goes with it.
					ms = new MemoryStream(tempData);
					return new Bitmap(ms);
				}
				catch
				{
					// If the 78-byte offset does not decode, retry with a 72-byte header. Both
					// offsets are tried in this order, so a blob that happens to decode at 78
					// never reaches the 72 attempt.
					try
					{
						Buffer.BlockCopy(Data, 72, tempData, 0, Data.Length-72);
						ms = new MemoryStream(tempData);
						return new Bitmap(ms);
					}
					catch
					{
						// Any failure of the second attempt, including a blob shorter than 72
						// bytes, falls back to the embedded "Error" image, so painting a bad blob
						// does not throw from here.
						return (Bitmap)resources.GetObject("Error");
					}
				}
			}
			else
			{
				return (Bitmap)resources.GetObject("Error");
			}
		}
	}
	#endregion DataGridPictureColumn
}
#endregion
