/*
 * Extends the WinForms data grid with an eight-button toolbar (add, delete, copy from the row
 * above, first/previous/next/last), a record count painted in the caption, and keyboard and mouse
 * handling. Setting DataSource to a DataTable makes a working copy inside a new DataSet with
 * nullability and constraints relaxed, then adds columns for unbound column styles, applies
 * defaults, edit permissions, colors and last-column fitting. Required-field and uniqueness rules
 * are checked only when Validate is called. New rows get identity values from the sequence
 * manager, using the type of the service or relation set through Relation. Callers read edits back
 * through GetDataSource or GetChanges, which work on the working copy rather than on the table
 * passed in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Data.Common;
using FENLEREN.Infra.UI.Messages;
using FENLEREN.Infra.Tiers;
using FENLEREN.Infra.Tiers.Interfaces;
using FENLEREN.Infra.SequenceManagement;
using MessageBox = FENLEREN.Infra.UI.Messages.MessageBox;

namespace FENLEREN.Infra.UI.Controls.Grid
{
	[ToolboxBitmap(typeof(System.Windows.Forms.DataGrid))]
	public class DataGrid : System.Windows.Forms.DataGrid, IGrid
	{
		#region Fields
		/// <summary>
		/// The value last assigned to DataSource, kept whether or not it is a DataTable.
		/// </summary>
		private object _dataSource = null; 
		/// <summary>
		/// Working copy of the assigned DataTable; every edit, check and toolbar action operates on
		/// it, not on the caller's table.
		/// </summary>
		private DataTable _dataTable = null;
		/// <summary>
		/// Set by Relation when given a FacadeRelation; when present, RowChanged takes precedence
		/// from it over _service.
		/// </summary>
		private FacadeRelation _relation = null;
		private IBusinessFacadeLayerBase _service = null;
		private Label lblNew;
		private Label lblDelete;
		private Label lblFirst;
		private Label lblPrev;
		private Label lblNext;
		private Label lblLast;
		private Label lblCopyRow;
		private Label lblCopyColumn;
		private ToolTip hint;
		bool _notifyMessage = false;
		bool _allowInsert = true;
		bool _allowDelete = true;
		bool _allowCopyRow = true;
		bool _allowCopyColumn = true;
		bool _showToolbar = true;
		bool _showCount = true;
		/// <summary>
		/// Last-column width as set by the table style or by the user's last resize, not the
		/// stretched width FitLastColumn gives it; used to decide whether stretching still fits.
		/// </summary>
		private int lastColWidth = 0;
		/// <summary>
		/// Raised when a mouse press lands on a column-resize border, so OnMouseUp knows to re-read
		/// the last column width.
		/// </summary>
		bool resizing = false;
		/// <summary>
		/// True when the current cell was reached by a cell click, a Tab/Enter/arrow move, or a key
		/// passed on to base processing; cleared at the start of each command key and on non-cell
		/// clicks.
		/// </summary>
		internal bool _cellClicked = false;
		#endregion

		#region Constructor
		public DataGrid()
		{
			InitComponents();
			InitStyles();
			this.ReadOnlyChanged += new EventHandler(DataGrid_ReadOnlyChanged);
			this.SizeChanged += new EventHandler(DataGrid_SizeChanged);
			this.Leave += new EventHandler(DataGrid_Leave);
			// Internal code can raise the ColumnValChanging delegate; ColValChanged forwards it to
			// the public ColumnValueChanging event only when it has subscribers.
			this.ColumnValChanging = new BeforeColumnValueChanged(ColValChanged);
			// Sorting is switched off, which keeps the view's row order the same as the positions
			// used by navigation and copy-from-above.
			this.AllowSorting = false;
			this.ResizeRedraw=true;
		}
		#endregion

		#region Events
		public event EventHandler LinkLabelColumnClick;
		public event EventHandler ButtonColumnClick;
		public event DataColumnChangeEventHandler ColumnValueChanged;
		public event BeforeColumnValueChanged ColumnValueChanging;
		internal BeforeColumnValueChanged ColumnValChanging;
		private void ColValChanged(object sender, ChangeEventArgs e)
		{
			if (ColumnValueChanging != null)
				this.ColumnValueChanging(sender, e);
		}
		#endregion

		#region Methods
		/// <summary>
		/// ست كردن مقادير پيشفرض فيلدها
		/// </summary>
		private void InitDefaultValues()
		{
			// Needs a table style whose mapping name equals the table name. Only these five exact
			// style types are matched; a subclass would be skipped because GetType is compared
			// rather than using is.
			foreach (DataGridColumnStyle dgt in this.TableStyles[this._dataTable.TableName].GridColumnStyles)
			{
				if (dgt.GetType() == typeof(DataGridTextBoxColumn))
				{
					DataGridTextBoxColumn t = (DataGridTextBoxColumn)dgt;
					// An empty DefaultValue means no default, so the column's existing default is
					// left alone.
					if (t.DefaultValue != "") this._dataTable.Columns[t.MappingName].DefaultValue = t.DefaultValue;
				}
				else if (dgt.GetType() == typeof(DataGridCheckBoxColumn))
				{
					DataGridCheckBoxColumn t = (DataGridCheckBoxColumn)dgt;
					if (t.DefaultValue != "") this._dataTable.Columns[t.MappingName].DefaultValue = t.DefaultValue;
				}
				else if (dgt.GetType() == typeof(DataGridComboBoxColumn))
				{
					DataGridComboBoxColumn t = (DataGridComboBoxColumn)dgt;
					if (t.DefaultValue != "") this._dataTable.Columns[t.MappingName].DefaultValue = t.DefaultValue;
				}
				else if (dgt.GetType() == typeof(DataGridDateTimePickerColumn))
				{
					DataGridDateTimePickerColumn t = (DataGridDateTimePickerColumn)dgt;
					if (t.DefaultValue != "") this._dataTable.Columns[t.MappingName].DefaultValue = t.DefaultValue;
				}
				else if (dgt.GetType() == typeof(DataGridLabelColumn))
				{
					DataGridLabelColumn t = (DataGridLabelColumn)dgt;
					if (t.DefaultValue != "") this._dataTable.Columns[t.MappingName].DefaultValue = t.DefaultValue;
				}
			}
		}

		private void InitAllowEdits()
		{
			// The grid binds through the table's DefaultView, so these flags decide whether the
			// grid itself can add or remove rows.
			this._dataTable.DefaultView.AllowNew = this._allowInsert;
			this._dataTable.DefaultView.AllowDelete = this._allowDelete;
		}

		/// <summary>
		/// Stretches the last column so the columns fill the client width. Example: client width
		/// 500 with a visible vertical scrollbar of 17 leaves 500 - 17 - 4 = 479; row header 40
		/// plus columns 100 and 120 gives totWidth 260; with lastColWidth 80 the total 340 fits, so
		/// the last column becomes 479 - 260 = 219.
		/// </summary>
		private void FitLastColumn()
		{
			if (this.TableStyles.Count == 0) return;
			int clientSize;
			int columnsCount = this.TableStyles[0].GridColumnStyles.Count;
			clientSize = this.ClientSize.Width;
			if (this.VertScrollBar.Visible) clientSize -= SystemInformation.VerticalScrollBarWidth + 4; else clientSize -= 4;
			int totWidth = this.TableStyles[0].RowHeaderWidth;
			int totColsWidth;
			for (int i = 0; i < columnsCount - 1; i++) totWidth += this.TableStyles[0].GridColumnStyles[i].Width;
			totColsWidth = totWidth + this.lastColWidth;
			// When the user-chosen widths already overflow the client area, nothing is stretched
			// and the horizontal scrollbar stays in use.
			if (totColsWidth > clientSize) return;

			if (totWidth < clientSize)
				this.TableStyles[0].GridColumnStyles[columnsCount - 1].Width = clientSize - totWidth;
		}

		private void InitStyles()
		{
			GridLineStyle = DataGridLineStyle.Solid;

			BorderStyle = BorderStyle.Fixed3D;
			FlatMode = false;

			AlternatingBackColor = Color.Lavender;
			this.BackColor = Color.WhiteSmoke;
			BackgroundColor = Color.LightGray;
			GridLineColor = Color.Turquoise;
			CaptionBackColor = Color.LightSteelBlue;
			HeaderBackColor = Color.LightSteelBlue;
			HeaderForeColor = Color.Black;
			SelectionBackColor = Color.Blue;
			SelectionForeColor = Color.White;
			ParentRowsBackColor = Color.LightSteelBlue;
			ParentRowsForeColor = Color.MidnightBlue;
		}

		/// <summary>
		/// Column colors on a table style take precedence over the grid's own, so the grid's colors
		/// are copied onto the first style. It also records the last column's width as the base for
		/// FitLastColumn, which needs at least one column style.
		/// </summary>
		private void InitTableStyle()
		{
			if (this.TableStyles.Count > 0)
			{
				this.TableStyles[0].AlternatingBackColor = this.AlternatingBackColor;
				this.TableStyles[0].BackColor = this.BackColor;
				this.TableStyles[0].GridLineColor = this.GridLineColor;
				this.TableStyles[0].HeaderBackColor = this.HeaderBackColor;
				this.TableStyles[0].HeaderForeColor = this.HeaderForeColor;
				this.TableStyles[0].SelectionBackColor = this.SelectionBackColor;
				this.TableStyles[0].SelectionForeColor = this.SelectionForeColor;
				this.TableStyles[0].GridLineStyle = this.GridLineStyle;
				this.lastColWidth = this.TableStyles[0].GridColumnStyles[this.TableStyles[0].GridColumnStyles.Count - 1].Width;
			}
		}

		public void InitComponents()
		{
			this.lblNew = new Label();
			this.lblDelete = new Label();
			this.lblFirst = new Label();
			this.lblPrev = new Label();
			this.lblNext = new Label();
			this.lblLast = new Label();
			this.lblCopyRow = new Label();
			this.lblCopyColumn = new Label();
			this.hint = new ToolTip();

			this.lblNew.BackColor = Color.Transparent;
			this.lblNew.BorderStyle = BorderStyle.None;
			this.lblNew.ImageAlign = ContentAlignment.MiddleCenter;
			// Icons are embedded resources looked up by full manifest name; a mismatched name
			// makes LoadIcon throw, so renaming the icon files or the namespace breaks
			// construction.
			this.lblNew.Image = LoadIcon(this.GetType(), "FENLEREN.Infra.UI.Controls.Grid.icons.addrow16.ico");
			this.lblNew.Location = new System.Drawing.Point(this.Left, this.Top);
			this.lblNew.Name = "lblNew";
			this.lblNew.Size = new System.Drawing.Size(22, 20);
			this.lblNew.Click += new EventHandler(lblNew_Click);
			this.lblNew.Visible = this._showToolbar;
			this.hint.SetToolTip(this.lblNew, "جديد");

			this.lblDelete.BackColor = Color.Transparent;
			this.lblDelete.BorderStyle = BorderStyle.None;
			this.lblDelete.ImageAlign = ContentAlignment.MiddleCenter;
			this.lblDelete.Image = LoadIcon(this.GetType(), "FENLEREN.Infra.UI.Controls.Grid.icons.delrow16.ico");
			// Each button is 22 pixels wide and placed one pixel right of the previous one, in the
			// order New, Delete, CopyRow, CopyColumn, First, Prev, Next, Last; DrawRecordCount
			// starts the count text just right of lblLast.
			this.lblDelete.Location = new System.Drawing.Point(this.lblNew.Right + 1, this.Top);
			this.lblDelete.Name = "lblDelete";
			this.lblDelete.Size = new System.Drawing.Size(22, 20);
			this.lblDelete.Click += new EventHandler(lblDelete_Click);
			this.lblDelete.Visible = this._showToolbar;
			this.hint.SetToolTip(this.lblDelete, "حذف");

			this.lblCopyRow.BackColor = Color.Transparent;
			this.lblCopyRow.BorderStyle = BorderStyle.None;
			this.lblCopyRow.ImageAlign = ContentAlignment.MiddleCenter;
			this.lblCopyRow.Image = LoadIcon(this.GetType(), "FENLEREN.Infra.UI.Controls.Grid.icons.copyrow16.ico");
			this.lblCopyRow.Location = new System.Drawing.Point(this.lblDelete.Right + 1, this.Top);
			this.lblCopyRow.Name = "lblCopyRow";
			this.lblCopyRow.Size = new System.Drawing.Size(22, 20);
			this.lblCopyRow.Click += new EventHandler(lblCopyRow_Click);
			this.lblCopyRow.Visible = this._showToolbar;
			this.hint.SetToolTip(this.lblCopyRow, "كپي از سطر بالا");

			this.lblCopyColumn.BackColor = Color.Transparent;
			this.lblCopyColumn.BorderStyle = BorderStyle.None;
			this.lblCopyColumn.ImageAlign = ContentAlignment.MiddleCenter;
			this.lblCopyColumn.Image = LoadIcon(this.GetType(), "FENLEREN.Infra.UI.Controls.Grid.icons.copyrow16.ico");
			this.lblCopyColumn.Location = new System.Drawing.Point(this.lblCopyRow.Right + 1, this.Top);
			this.lblCopyColumn.Name = "lblCopyColumn";
			this.lblCopyColumn.Size = new System.Drawing.Size(22, 20);
			this.lblCopyColumn.Click += new EventHandler(lblCopyColumn_Click);
			this.lblCopyColumn.Visible = this._showToolbar;
			this.hint.SetToolTip(this.lblCopyColumn, "كپي از ستون بالا");

			this.lblFirst.BackColor = Color.Transparent;
			this.lblFirst.BorderStyle = BorderStyle.None;
			this.lblFirst.ImageAlign = ContentAlignment.MiddleCenter;
			this.lblFirst.Image = LoadIcon(this.GetType(), "FENLEREN.Infra.UI.Controls.Grid.icons.first16.ico");
			this.lblFirst.Location = new System.Drawing.Point(this.lblCopyColumn.Right + 1, this.Top);
			this.lblFirst.Name = "lblFirst";
			this.lblFirst.Size = new System.Drawing.Size(22, 20);
			this.lblFirst.Click += new EventHandler(lblFirst_Click);
			this.lblFirst.Visible = this._showToolbar;
			this.hint.SetToolTip(this.lblFirst, "ركورد اول");

			this.lblPrev.BackColor = Color.Transparent;
			this.lblPrev.BorderStyle = BorderStyle.None;
			this.lblPrev.ImageAlign = ContentAlignment.MiddleCenter;
			this.lblPrev.Image = LoadIcon(this.GetType(), "FENLEREN.Infra.UI.Controls.Grid.icons.prev16.ico");
			this.lblPrev.Location = new System.Drawing.Point(this.lblFirst.Right + 1, this.Top);
			this.lblPrev.Name = "lblPrev";
			this.lblPrev.Size = new System.Drawing.Size(22, 20);
			this.lblPrev.Click += new EventHandler(lblPrev_Click);
			this.lblPrev.Visible = this._showToolbar;
			this.hint.SetToolTip(this.lblPrev, "ركورد قبلي");

			this.lblNext.BackColor = Color.Transparent;
			this.lblNext.BorderStyle = BorderStyle.None;
			this.lblNext.ImageAlign = ContentAlignment.MiddleCenter;
			this.lblNext.Image = LoadIcon(this.GetType(), "FENLEREN.Infra.UI.Controls.Grid.icons.next16.ico");
			this.lblNext.Location = new System.Drawing.Point(this.lblPrev.Right + 1, this.Top);
			this.lblNext.Name = "lblNext";
			this.lblNext.Size = new System.Drawing.Size(22, 20);
			this.lblNext.Click += new EventHandler(lblNext_Click);
			this.lblNext.Visible = this._showToolbar;
			this.hint.SetToolTip(this.lblNext, "ركورد بعدي");

			this.lblLast.BackColor = Color.Transparent;
			this.lblLast.BorderStyle = BorderStyle.None;
			this.lblLast.ImageAlign = ContentAlignment.MiddleCenter;
			this.lblLast.Image = LoadIcon(this.GetType(), "FENLEREN.Infra.UI.Controls.Grid.icons.last16.ico");
			this.lblLast.Location = new System.Drawing.Point(this.lblNext.Right + 1, this.Top);
			this.lblLast.Name = "lblLast";
			this.lblLast.Size = new System.Drawing.Size(22, 20);
			this.lblLast.Click += new EventHandler(lblLast_Click);
			this.lblLast.Visible = this._showToolbar;
			this.hint.SetToolTip(this.lblLast, "ركورد آخر");

			this.Controls.Add(this.lblNew);
			this.Controls.Add(this.lblDelete);
			this.Controls.Add(this.lblCopyRow);
			this.Controls.Add(this.lblCopyColumn);
			this.Controls.Add(this.lblFirst);
			this.Controls.Add(this.lblPrev);
			this.Controls.Add(this.lblNext);
			this.Controls.Add(this.lblLast);
			this.lblLast.Refresh();
		}

		public void FireLinkClick(EventArgs e)
		{
			if (LinkLabelColumnClick != null) LinkLabelColumnClick(this, e);
		}

		public void FireButtonClick(EventArgs e)
		{
			if (ButtonColumnClick != null)
				ButtonColumnClick(this, e);
		}

		/// <summary>
		/// Only Delete is handled: answering No returns true, which consumes the key so the row
		/// stays. Any other answer, and any other key, returns false so normal key processing goes
		/// on. ProcessCmdKey does not call the base handler on this path.
		/// </summary>
		private bool ProcessNotifyMessages(Keys keyData)
		{
			DialogResult result;
			switch (keyData)
			{
				case Keys.Delete:
					result = MessageBox.ShowMessage(this, "ركورد حذف شود؟",
						"اخطار", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
					if (result.ToString() == "No") return true;
					break;
			}
			return false;
		}

		public static Bitmap LoadIcon(System.Type assemblyType, string iconName)
		{
			// GetManifestResourceStream returns null for an unknown name, and the Bitmap
			// constructor then throws.
			Assembly assembly = Assembly.GetAssembly(assemblyType);
			System.IO.Stream stream = assembly.GetManifestResourceStream(iconName);
			return new Bitmap(stream);
		}
		/// <summary>
		/// بررسي ست بودن فيلدهاي اجباري
		/// </summary>
		private bool CheckRequiredFields()
		{
			Type t;
			int rowNo = 0;
			// Rows are visited in table order and stop at the first null in a required column: a
			// message is shown, that cell is selected and false is returned.
			foreach (DataRow dr in this._dataTable.Rows)
			{
				// Deleted rows are not counted, because the grid does not show them, so rowNo keeps
				// matching the row's index in the grid.
				if (dr.RowState == DataRowState.Deleted)
				{
					continue;
				}
				foreach (DataColumn dc in this._dataTable.Columns)
				{
					if (dr[dc.ColumnName] == DBNull.Value)
					{
						try
						{
							// The exception catch skips columns with no matching style (null
							// style) or a style without a Required property (null PropertyInfo),
							// so those columns are never treated as required.
							DataGridColumnStyle g = this.TableStyles[0].GridColumnStyles[dc.ColumnName];
							t = g.GetType();
							PropertyInfo pi = t.GetProperty("Required");
							if ((bool)pi.GetValue(g, null))
							{
								DialogResult result = MessageBox.ShowMessage(this, "مقدار فيلد را پر كنيد",
									"اخطار", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								this.CurrentCell = new System.Windows.Forms.DataGridCell(rowNo, this.TableStyles[0].GridColumnStyles.IndexOf(g));
								return false;
							}
						}
						catch { }
					}
				}
				rowNo++;
			}
			return true;
		}
		/// <summary>
		/// بررسي صحت جدول جهت ذخيره اطلاعات در بانک
		/// </summary>
		public bool Validate(bool enforceConstraints)
		{
			// Required fields are always checked first. Uniqueness is checked only on request,
			// because the DataSet holding the working copy has EnforceConstraints switched off and
			// duplicates are otherwise accepted.
			bool valid = CheckRequiredFields();
			if (!valid) return false;

			if (enforceConstraints)	return CheckConstraints(); else return true;
		}
		/// <summary>
		/// بررسي ركوردهاي تكراري
		/// </summary>
		public bool CheckConstraints()
		{
			int i;
			int rowNo;
			string str;

			UniqueConstraint u;
			System.Data.DataColumn[] cols;

			DataView dv;
			object[] values;

			for (i = 0; i < this._dataTable.Constraints.Count; i++)
			{
				str = "";

				if (this._dataTable.Constraints[i].GetType().Name == "UniqueConstraint")
				{
					u = (UniqueConstraint)this._dataTable.Constraints[i];
					cols = u.Columns;

					// Builds a sort expression from the constraint's columns, for example columns
					// Code and Year give "Code, Year", so the DataView is keyed on exactly those
					// columns.
					for (int j = 0; j < cols.Length; j++)
						if (j == cols.Length - 1)
							str += cols[j].ColumnName;
						else
							str = str + cols[j].ColumnName + ", ";

					dv = new DataView(this._dataTable, "", str, DataViewRowState.CurrentRows);
					rowNo = 0;
					foreach (DataRow dr in this._dataTable.Rows)
					{
						values = new object[cols.Length];

						if (dr.RowState == DataRowState.Deleted)
						{
							continue;
						}
						else
						{
							for (int j = 0; j < cols.Length; j++)
								values[j] = dr[cols[j].ColumnName];

							// FindRows on the sorted view returns every current row with the same
							// key values. The row being checked is itself one of them, so more
							// than one match means a duplicate.
							DataRowView[] foundRow = dv.FindRows(values);
							if (foundRow.Length > 1)
							{
								DialogResult result = MessageBox.ShowMessage(this, "ركورد تكراري است",
									"اخطار", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								// rowNo counts only non-deleted rows in table order, which is used
								// as the grid row to select.
								this.CurrentRowIndex = rowNo;
								return false;
							}
						}
						rowNo += 1;
					}
				}
			}
			return true;
		}

		private void DrawRecordCount(PaintEventArgs e)
		{
			if (_showCount && this._dataTable != null)
			{
				int showCountLeft;
				if (_showToolbar) showCountLeft = lblLast.Right + 5;
				else showCountLeft = 5;

				// DefaultView.Count is the number of rows the view currently exposes, so deleted
				// rows are not counted.
				string strCount = "تعداد: " + this._dataTable.DefaultView.Count.ToString();
				SolidBrush blackBrush = new SolidBrush(Color.Black);
				SizeF sizeCount = e.Graphics.MeasureString(strCount, this.Font);
				Brush clearBrush = new SolidBrush(CaptionBackColor);
				// A rectangle in the caption color is filled behind the text first, so the
				// previous count is wiped before the new one is drawn at y = 5.
				e.Graphics.FillRectangle(clearBrush, showCountLeft, 5, sizeCount.ToSize().Width, sizeCount.ToSize().Height);
				StringFormat sf = new StringFormat();
				sf.SetDigitSubstitution(3073, StringDigitSubstitute.National);
				e.Graphics.DrawString(strCount, this.Font, blackBrush, showCountLeft, 5, sf);
				blackBrush.Dispose(); clearBrush.Dispose(); sf.Dispose();
			}
		}

		/// <summary>
		/// Moves to the next editable column, going to the next row when none remains. Example:
		/// with the current cell at column 2 of row 4 and columns 3 onward read-only, the scan
		/// fails, col becomes 0 and row 5 is scanned from column 0. If that also fails, col is
		/// already 0 and the method returns. A read-only grid or one with no table style moves
		/// focus to the next control on the form.
		/// </summary>
		private void SetNextFocusedItem()
		{
			if (this.ReadOnly || this.TableStyles.Count==0)
			{
				this.FindForm().SelectNextControl(this, true, true, false, true);
				return;
			}
			
			int row=this.CurrentCell.RowNumber;
			int col=this.CurrentCell.ColumnNumber+1;
			while(true)
			{
				for(int i=col;i<this.TableStyles[0].GridColumnStyles.Count;i++)
				{
					if (!this.TableStyles[0].GridColumnStyles[i].ReadOnly)
					{
						this._cellClicked = true;
						this.CurrentCell = new DataGridCell(row, i);
						return;
					}
				}
				// Resetting col to 0 gives each later row a full scan. Stopping once a full-row
				// scan has failed prevents an endless loop when every column is read-only.
				if (col!=0)
				{
					col=0;
					row+=1;
				}
				else
					return;
			}
		}

		/// <summary>
		/// Mirror of SetNextFocusedItem: scans left from the previous column, then wraps to the
		/// last column of the row above. It gives up after one full-row scan finds nothing
		/// editable.
		/// </summary>
		private void SetPrevFocusedItem()
		{
			if (this.ReadOnly || this.TableStyles.Count==0)
			{
				this.FindForm().SelectNextControl(this, false, true, false, true);
				return;
			}
			
			int row=this.CurrentCell.RowNumber;
			int col=this.CurrentCell.ColumnNumber-1;
			while(true)
			{
				for(int i=col;i>=0;i--)
				{
					if (!this.TableStyles[0].GridColumnStyles[i].ReadOnly)
					{
						this._cellClicked = true;
						this.CurrentCell = new DataGridCell(row, i);
						return;
					}
				}
				if (col!=this.TableStyles[0].GridColumnStyles.Count-1)
				{
					col=this.TableStyles[0].GridColumnStyles.Count-1;
					row-=1;
				}
				else
					return;
			}
		}

		/// <summary>
		/// Gives column styles that have no source column a column in the working table so their
		/// MappingName binds. Auto-number, button and link-label styles always add one, so their
		/// mapping names must not already exist as columns, or Add throws. A self-supported lookup
		/// style gets a Code and a Title column named after its MappingName.
		/// </summary>
		private void InitNonBindCols()
		{
			foreach (DataGridColumnStyle dgt in this.TableStyles[this._dataTable.TableName].GridColumnStyles)
			{
				if (dgt.GetType() == typeof(DataGridAutoNumColumn) ||
					dgt.GetType() == typeof(DataGridButtonColumn) ||
					dgt.GetType() == typeof(DataGridLinkLabelColumn))
					this._dataTable.Columns.Add(dgt.MappingName);
				else if (dgt.GetType() == typeof(DataGridTextBoxColumn))
				{
					DataGridTextBoxColumn t = (DataGridTextBoxColumn)dgt;
					if (!t.BaseTable && t.MappingName != "") this._dataTable.Columns.Add(dgt.MappingName);
				}
				else if (dgt.GetType() == typeof(DataGridCheckBoxColumn))
				{
					DataGridCheckBoxColumn t = (DataGridCheckBoxColumn)dgt;
					if (!t.BaseTable && t.MappingName != "") this._dataTable.Columns.Add(dgt.MappingName);
				}
				else if (dgt.GetType() == typeof(DataGridComboBoxColumn))
				{
					DataGridComboBoxColumn t = (DataGridComboBoxColumn)dgt;
					if (!t.BaseTable && t.MappingName != "") this._dataTable.Columns.Add(dgt.MappingName);
				}
				else if (dgt.GetType() == typeof(DataGridDateTimePickerColumn))
				{
					DataGridDateTimePickerColumn t = (DataGridDateTimePickerColumn)dgt;
					if (!t.BaseTable && t.MappingName != "") this._dataTable.Columns.Add(dgt.MappingName);
				}
				else if (dgt.GetType() == typeof(DataGridLabelColumn))
				{
					DataGridLabelColumn t = (DataGridLabelColumn)dgt;
					if (!t.BaseTable && t.MappingName != "") this._dataTable.Columns.Add(dgt.MappingName);
				}
				else if (dgt.GetType() == typeof(DataGridLookupColumn))
				{
					DataGridLookupColumn t = (DataGridLookupColumn)dgt;
					if (t.SelfSupport)
					{
						this._dataTable.Columns.Add(t.MappingName + "Code");
						this._dataTable.Columns.Add(t.MappingName + "Title");
					}
				}
			}
		}

		private void lblNew_Click(object sender, EventArgs e)
		{
			// Adding through the binding manager creates a pending row in the view at the end and
			// makes it current.
			this.BindingContext[this._dataTable].AddNew();
			this.Focus();
		}

		private void lblFirst_Click(object sender, EventArgs e)
		{
			if (this._dataTable.DefaultView.Count > 0) this.CurrentRowIndex = 0;
			this.Focus();
		}

		private void lblPrev_Click(object sender, EventArgs e)
		{
			if (this._dataTable.DefaultView.Count > 0 && this.CurrentRowIndex > 0) this.CurrentRowIndex -= 1;
			this.Focus();
		}

		private void lblNext_Click(object sender, EventArgs e)
		{
			if (this._dataTable.DefaultView.Count > 0 && this.CurrentRowIndex < this._dataTable.DefaultView.Count - 1) this.CurrentRowIndex += 1;
			this.Focus();
		}

		private void lblLast_Click(object sender, EventArgs e)
		{
			if (this._dataTable.DefaultView.Count > 0) this.CurrentRowIndex = this._dataTable.DefaultView.Count - 1;
			this.Focus();
		}

		private void lblDelete_Click(object sender, EventArgs e)
		{
			ArrayList selRows = new ArrayList();
			for (int i = 0; i < this._dataTable.DefaultView.Count; i++)
			{
				// Stores each selected index minus the number already found, because every earlier
				// deletion shifts later rows up. Example: rows 1 and 3 selected store 1 and 2;
				// after deleting row 1, the original row 3 sits at index 2.
				if (this.IsSelected(i)) selRows.Add(i - selRows.Count);
			}

			for (int i = 0; i < selRows.Count; i++)
			{
				this._dataTable.DefaultView.Delete((int)selRows[i]);
			}
			this.Focus();
		}

		private void lblCopyColumn_Click(object sender, EventArgs e)
		{
			this.Focus();
			CopyAboveCol();
		}

		private void lblCopyRow_Click(object sender, EventArgs e)
		{
			this.Focus();
			CopyAboveRow();
		}

		/// <summary>
		/// Hides the first visible editing control among the column styles and returns it, or null
		/// if none is showing, so the copy methods can write the cell and then resume editing in
		/// that control.
		/// </summary>
		private Control HideChildControl()
		{
			foreach (DataGridColumnStyle dgt in this.TableStyles[this._dataTable.TableName].GridColumnStyles)
			{
				if (dgt.GetType() == typeof(DataGridTextBoxColumn))
				{
					DataGridTextBoxColumn t = (DataGridTextBoxColumn)dgt;
					if (t.Textbox.Visible)
					{
						t.Textbox.Hide();
						return t.Textbox;
					}
				}
				else if (dgt.GetType() == typeof(DataGridCheckBoxColumn))
				{
					DataGridCheckBoxColumn t = (DataGridCheckBoxColumn)dgt;
					if (t.Checkbox.Visible)
					{
						t.Checkbox.Hide();
						return t.Checkbox;
					}
				}
				else if (dgt.GetType() == typeof(DataGridComboBoxColumn))
				{
					DataGridComboBoxColumn t = (DataGridComboBoxColumn)dgt;
					if (t.ComboBox.Visible)
					{
						t.ComboBox.Hide();
						return t.ComboBox;
					}
				}
				else if (dgt.GetType() == typeof(DataGridDateTimePickerColumn))
				{
					DataGridDateTimePickerColumn t = (DataGridDateTimePickerColumn)dgt;
					if (t.DateTimePick.Visible)
					{
						t.DateTimePick.Hide();
						return t.DateTimePick;
					}
				}
				else if (dgt.GetType() == typeof(DataGridLookupColumn))
				{
					DataGridLookupColumn t = (DataGridLookupColumn)dgt;
					if (t.LookupCombo.Visible)
					{
						t.LookupCombo.Hide();
						return t.LookupCombo;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Copies the current column's value from the row above, by binding position in the default
		/// view. It does nothing on the first row.
		/// </summary>
		private void CopyAboveCol()
		{
			if (this.BindingContext[this._dataTable].Position > 0)
			{
				Control child = HideChildControl();

				System.Type t = this.TableStyles[this._dataTable.TableName].GridColumnStyles[this.CurrentCell.ColumnNumber].GetType();
				string fieldName = this.TableStyles[this._dataTable.TableName].GridColumnStyles[this.CurrentCell.ColumnNumber].MappingName;
				this._dataTable.DefaultView[this.BindingContext[this._dataTable].Position][fieldName] = this._dataTable.DefaultView[this.BindingContext[this._dataTable].Position - 1][fieldName];
				// A lookup column shows one field but depends on a code and a text field. Those
				// are copied too: the configured CodeField and TextField, or the
				// MappingName+"Code" and MappingName+"Title" columns that InitNonBindCols added
				// for self-supported lookups.
				if (t == typeof(DataGridLookupColumn))
				{
					DataGridLookupColumn c = (DataGridLookupColumn)this.TableStyles[this._dataTable.TableName].GridColumnStyles[this.CurrentCell.ColumnNumber];
					if (!c.SelfSupport)
					{
						this._dataTable.DefaultView[this.BindingContext[this._dataTable].Position][c.CodeField] = this._dataTable.DefaultView[this.BindingContext[this._dataTable].Position - 1][c.CodeField];
						this._dataTable.DefaultView[this.BindingContext[this._dataTable].Position][c.TextField] = this._dataTable.DefaultView[this.BindingContext[this._dataTable].Position - 1][c.TextField];
					}
					else
					{
						this._dataTable.DefaultView[this.BindingContext[this._dataTable].Position][c.MappingName + "Code"] = this._dataTable.DefaultView[this.BindingContext[this._dataTable].Position - 1][c.MappingName + "Code"];
						this._dataTable.DefaultView[this.BindingContext[this._dataTable].Position][c.MappingName + "Title"] = this._dataTable.DefaultView[this.BindingContext[this._dataTable].Position - 1][c.MappingName + "Title"];
					}
				}
				this.Invalidate();

				// ColumnStartedEditing tells the grid that editing is under way in the control
				// that was hidden before the copy.
				if (child != null)
					ColumnStartedEditing(child);
			}
		}

		private void CopyAboveRow()
		{
			// The binding manager counts one more item than the table has undeleted rows only
			// while a new row is pending. Copying from the row above is therefore limited to a new
			// row that has a row above it.
			if (this.BindingContext[this._dataTable].Count > this._dataTable.Select().Length && this.BindingContext[this._dataTable].Position > 0)
			{
				Control child = HideChildControl();
				
				foreach (DataColumn dc in this._dataTable.Columns)
				{
					// Every column except identity-like ones is copied, compared
					// case-insensitively, so the new row keeps the ID that RowChanged generated
					// for it.
					if (dc.ColumnName.ToUpper() != "ID" && dc.ColumnName.ToUpper()!="AUTONUMCOL")
					{
						this._dataTable.DefaultView[this.BindingContext[this._dataTable].Position][dc.ColumnName] = this._dataTable.DefaultView[this.BindingContext[this._dataTable].Position - 1][dc.ColumnName];
					}
				}
				this.Invalidate();

				if (child != null)
					ColumnStartedEditing(child);
			}
		}
		#endregion

		#region Properties
		public bool ShowToolbar
		{
			get { return this._showToolbar; }
			set
			{
				this._showToolbar = value;
				// Only visibility changes here; the enabled state set by the Allow* properties and
				// EditLock is kept.
				lblNext.Visible = lblLast.Visible = lblPrev.Visible = lblFirst.Visible = lblDelete.Visible = lblNew.Visible = lblCopyRow.Visible = lblCopyColumn.Visible = value;
			}
		}
		public bool ShowCount
		{
			get { return this._showCount; }
			set { this._showCount = value; }
		}

		public bool AllowInsert
		{
			get { return this._allowInsert; }
			// The flag and the button change together, but the view's AllowNew is taken from
			// _allowInsert only when DataSource is next assigned a DataTable.
			set { this._allowInsert = value; this.lblNew.Enabled = value; }
		}

		public bool AllowDelete
		{
			get { return this._allowDelete; }
			set { this._allowDelete = value; this.lblDelete.Enabled = value; }
		}

		public bool AllowCopyRow
		{
			get { return this._allowCopyRow; }
			set { this._allowCopyRow = value; this.lblCopyRow.Enabled = value; }
		}

		public bool AllowCopyColumn
		{
			get { return this._allowCopyColumn; }
			set { this._allowCopyColumn = value; this.lblCopyColumn.Enabled = value; }
		}

		public bool NotifyMessage
		{
			get { return this._notifyMessage; }
			set { this._notifyMessage = value; }
		}

		/// <summary>
		/// لیست مقادیر نمایش داده شده در کنترل
		/// </summary>
		public new object DataSource
		{
			get { return base.DataSource; }
			set
			{
				this._dataSource = value;
				// Only a DataTable gets the working-copy setup; any other source is passed
				// straight to the base grid and none of the helper columns, defaults or checks
				// apply.
				if(this._dataSource != null && this._dataSource is DataTable)
				{
					try
					{
						// On the first assignment _dataTable is null, so unhooking throws; the
						// catch ignores that. On later assignments it detaches the handlers from
						// the previous copy.
						this._dataTable.RowChanged -= new DataRowChangeEventHandler(RowChanged);
						this._dataTable.ColumnChanged -= new DataColumnChangeEventHandler(ColumnChanged);
					}
					catch { }

					// The grid edits a copy, so the caller's table is untouched until it reads the
					// result back with GetDataSource or GetChanges.
					this._dataTable = ((DataTable)this._dataSource).Copy();

					// The copy is placed in a new DataSet so constraint checking can be turned
					// off. With AllowDBNull also relaxed on every column, incomplete or duplicate
					// rows can be entered and are caught only by Validate.
					DataSet ds = new DataSet();
					ds.Tables.Add(this._dataTable);
					foreach (DataColumn dc in this._dataTable.Columns)
					{
						dc.AllowDBNull = true;
					}
					ds.EnforceConstraints = false;

					// Handlers are attached before binding so every row added through the grid
					// raises RowChanged and gets an identity.
					this._dataTable.RowChanged += new DataRowChangeEventHandler(RowChanged);
					this._dataTable.ColumnChanged += new DataColumnChangeEventHandler(ColumnChanged);

					base.DataSource = this._dataTable;

					// Column styles that have no matching source column get an extra column here,
					// so the binding can find their MappingName and their defaults can be set.
					this.InitNonBindCols();
					this.InitDefaultValues();
					// These steps depend on the table being bound and its columns complete, so the
					// order matters: the added columns must exist before defaults and table-style
					// widths are applied, and FitLastColumn uses the width InitTableStyle
					// recorded.
					this.InitAllowEdits();
					this.InitTableStyle();
					FitLastColumn();
				}
				else
					base.DataSource = this._dataSource;
			}
		}
		#endregion

		#region Event Handlers
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The count is drawn after the base paint so it sits on top of the caption.
			this.DrawRecordCount(e);
		}

		private void DataGrid_SizeChanged(object sender, EventArgs e)
		{
			FitLastColumn();
		}

		/// <summary>
		/// Column styles keep their own ReadOnly flag, so the grid-wide setting is pushed onto
		/// every column of the first style. The Tab/Enter navigation reads these flags.
		/// </summary>
		private void DataGrid_ReadOnlyChanged(object sender, EventArgs e)
		{
			if (this.TableStyles.Count == 0) return;
			for (int i = 0; i < this.TableStyles[0].GridColumnStyles.Count; i++)
			{
				this.TableStyles[0].GridColumnStyles[i].ReadOnly = this.ReadOnly;
			}
		}

		private void DataGrid_Leave(object sender, System.EventArgs e)
		{
			// Leaving the grid scrolls back to the top and clears the row selection.
			VertScrollBar.Value=0;
			ResetSelection();
		}
		#endregion

		#region Custom Events
		private void ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			if (ColumnValueChanged != null)
				if (e.Column.ColumnName != "AutoNumCol") ColumnValueChanged(this, e);
		}
		private void RowChanged(object sender, DataRowChangeEventArgs e)
		{
			// Only newly added rows get an identity. The type comes from the relation's related
			// service if one is set, otherwise from _service, so Relation must be set before rows
			// are added.
			if (e.Action == DataRowAction.Add)
			{
				Type t;
				if(this._relation!=null)
					t = this._relation.RelatedService.DataTableType;
				else
					t = this._service.DataTableType;

				ISequence s = SequenceManager.Load(t);
				// Auto-increment sequences are left to fill the key themselves; any other sequence
				// generates an identity that is written into the new row.
				if (!(s is AutoIncrementSequence))
				{
					FENLEREN.Data.Identity idKey = s.Generate(t);
					idKey.CopyTo(e.Row);
				}
			}
		}
		#endregion

		#region Custom Methods
			/// <summary>
			/// متدي که کليدهاي فشرده شده را مديريت ميکند
			/// </summary>
			protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
			{
				_cellClicked=false;
				// In a right-to-left layout the arrow keys are swapped, so the arrow pointing in
				// the reading direction always moves forward.
				Keys nextKey = this.RightToLeft==RightToLeft.Yes ? Keys.Left : Keys.Right;
				Keys prevKey = this.RightToLeft==RightToLeft.Yes ? Keys.Right : Keys.Left;
				switch (keyData)
				{
					case Keys.Tab:
					case Keys.Enter:
						this.SetNextFocusedItem();
						return true;

					// Shift+Tab and Shift+Enter move backward.
					case Keys.Shift | Keys.Tab:
					case Keys.Shift | Keys.Enter:
						this.SetPrevFocusedItem();
						return true;

					default :
						if (keyData == nextKey)
						{
							this.SetNextFocusedItem();
							return true;
						}
						if (keyData == prevKey)
						{
							this.SetPrevFocusedItem();
							return true;
						}

						// With NotifyMessage on and the grid editable, every unhandled command key
						// goes to ProcessNotifyMessages instead of the base grid, so Delete asks
						// for confirmation first.
						if (this._notifyMessage && !this.EditLock) return ProcessNotifyMessages(keyData);
						else
						{
							this._cellClicked = true;
							return base.ProcessCmdKey (ref msg, keyData);
						}
				}
			}

			/// <summary>
			/// متدي که رخداد رها کردن دکمه ماوس را مديريت ميکند
			/// </summary>
			protected override void OnMouseUp(MouseEventArgs e) 
			{
				base.OnMouseUp(e);
				if(this.resizing)
				{
					// The base handler has already applied the resize, so this reads the width the
					// user chose before FitLastColumn stretches the column again.
					this.lastColWidth = this.TableStyles[0].GridColumnStyles[this.TableStyles[0].GridColumnStyles.Count - 1].Width;
					FitLastColumn();
					resizing = false;
				}
				this.Invalidate(true);
			}

			/// <summary>
			/// متدي که رخداد فشردن دکمه ماوس را مديريت ميکند
			/// </summary>
			protected override void OnMouseDown(MouseEventArgs e) 
			{
				DataGrid.HitTestInfo hitTest=this.HitTest(e.X,e.Y);
				if(hitTest.Type!=DataGrid.HitTestType.Cell) 
				{
					this._cellClicked=false;
					// Header clicks return before the base handler, so the base grid never sees
					// them.
					if (hitTest.Type==HitTestType.ColumnHeader) return;
					if (hitTest.Type==HitTestType.ColumnResize) resizing=true;
				}
				else 
				{
					this._cellClicked=true;
					// Link and button column events are raised before the base handler moves the
					// current cell. The style is looked up by table name, so a table source must
					// be bound.
					if( this.TableStyles[this._dataTable.TableName].GridColumnStyles[hitTest.Column].GetType()==typeof(DataGridLinkLabelColumn)) FireLinkClick(e);
					else if ( this.TableStyles[this._dataTable.TableName].GridColumnStyles[hitTest.Column].GetType()==typeof(DataGridButtonColumn)) FireButtonClick(e);
				}
				base.OnMouseDown(e);
				this.Invalidate(true);
			}

			/// <summary>
			/// متدي که رخداد حرکت دادن ماوس را مديريت ميکند
			/// </summary>
			protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
			{
				base.OnMouseMove (e);

				if (this.TableStyles.Count == 0) return;

				DataGrid.HitTestInfo hitTest = this.HitTest(e.X, e.Y);
				if (hitTest.Type != DataGrid.HitTestType.Cell) return;
				// Shows a hand cursor over link and button cells only; other cells and non-cell
				// areas get the default cursor back (non-cell areas keep whatever cursor was last
				// set).
				if (this.TableStyles[this._dataTable.TableName].GridColumnStyles[hitTest.Column].GetType() == typeof(DataGridLinkLabelColumn) ||
					this.TableStyles[this._dataTable.TableName].GridColumnStyles[hitTest.Column].GetType() == typeof(DataGridButtonColumn))
				{
					this.Cursor = Cursors.Hand;
				}
				else
				{
					this.Cursor = Cursors.Default;
				}
			}

			public object Relation
			{
				// Returns the relation when one has been set, otherwise the service.
				get
				{
					if (this._relation != null)
						return this._relation;
					else
						return this._service;
				}

				set
				{
					// A FacadeRelation sets the relation; any other value is cast to
					// IBusinessFacadeLayerBase, which throws for unrelated types. Null clears the
					// service and leaves any relation in place.
					if(value is FacadeRelation)
						this._relation = (FacadeRelation)value;
					else
						this._service = (IBusinessFacadeLayerBase)value;
				}
			}

			public void SetDataSource(DataTable dataTable)
			{
				this.DataSource = dataTable;
			}

			public DataTable GetDataSource()
			{
				// Returns a copy of the working table, so later edits in the grid do not change
				// the returned table.
				return this._dataTable.Copy();
			}

			public DataTable GetChanges()
			{
				// Changes are tracked against the copy made when DataSource was set, so the result
				// holds edits made since that assignment.
				return this._dataTable.GetChanges();
			}
		#endregion

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}

		public bool EditLock 
		{
			get { return this.ReadOnly; }
			set
			{
				// Setting ReadOnly raises ReadOnlyChanged, which locks or unlocks every column
				// style.
				this.ReadOnly = value;
				// Unlocking re-enables only the buttons whose Allow* flag is true, so a disallowed
				// action stays disabled.
				if (this._allowInsert) this.lblNew.Enabled = !value;
				if (this._allowDelete) this.lblDelete.Enabled = !value;
				if (this._allowCopyRow) this.lblCopyRow.Enabled = !value;
				if (this._allowCopyColumn) this.lblCopyColumn.Enabled = !value;
			}
		}

		public void Dispose()
		{
			if (this._dataTable != null)
			{
				// Detaches from the working table so it no longer raises events into this disposed
				// grid.
				this._dataTable.RowChanged -= new DataRowChangeEventHandler(RowChanged);
				this._dataTable.ColumnChanged -= new DataColumnChangeEventHandler(ColumnChanged);
			}
			base.Dispose();
		}

		void IGrid.Focus()
		{
			this.Focus();
		}

		bool IGrid.Visible
		{
			get { return this.Visible; }
			set { this.Visible = value; }
		}
	}
}
