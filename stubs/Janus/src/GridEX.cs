// Stand-in for the third-party Janus controls (Janus.Windows.GridEX), which no package registry serves:
// a WinForms DataGridView that shows the rows of its DataSource (a DataTable or DataView) in the columns
// of its RootTable, writes what the user edits back into the rows, and in FilterMode.Automatic keeps a
// filter row on top whose values filter the rows.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	public enum InheritableBoolean
	{
		False,
		True
	}

	public enum FilterMode
	{
		None,
		Automatic
	}

	/// <summary>How a column shows its value: as text or as a check box.</summary>
	public enum ColumnType
	{
		Text,
		CheckBox
	}

	/// <summary>How the user edits a column: NoEdit leaves it read-only.</summary>
	public enum EditType
	{
		NoEdit,
		CheckBox
	}

	public class GridEXColumn
	{
		private string _dataMember;
		private string _caption;
		private EditType _editType = EditType.NoEdit;
		private ColumnType _columnType = ColumnType.Text;
		private int _width = 100;

		/// <summary>The name of the DataSource column shown.</summary>
		public string DataMember
		{
			get { return _dataMember; }
			set { _dataMember = value; }
		}

		public string Caption
		{
			get { return _caption; }
			set { _caption = value; }
		}

		public EditType EditType
		{
			get { return _editType; }
			set { _editType = value; }
		}

		public ColumnType ColumnType
		{
			get { return _columnType; }
			set { _columnType = value; }
		}

		public int Width
		{
			get { return _width; }
			set { _width = value; }
		}
	}

	/// <summary>The columns of a table; a column added to the grid's RootTable shows at once.</summary>
	public class GridEXColumnCollection : Collection<GridEXColumn>
	{
		private readonly GridEXTable _table;

		internal GridEXColumnCollection(GridEXTable table)
		{
			_table = table;
		}

		protected override void InsertItem(int index, GridEXColumn item)
		{
			base.InsertItem(index, item);
			if (_table.Grid != null)
				_table.Grid.BuildColumns();
		}
	}

	public class GridEXTable
	{
		private readonly GridEXColumnCollection _columns;
		private string _key;
		internal GridEX Grid;

		public GridEXTable()
		{
			_columns = new GridEXColumnCollection(this);
		}

		public GridEXColumnCollection Columns
		{
			get { return _columns; }
		}

		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}
	}

	public class GridEXCell
	{
		private readonly GridEXColumn _column;
		private object _value;

		internal GridEXCell(GridEXColumn column, object value)
		{
			_column = column;
			_value = value;
		}

		internal GridEXColumn Column
		{
			get { return _column; }
		}

		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}
	}

	public class GridEXRow
	{
		private readonly GridEXCell[] _cells;

		internal GridEXRow(GridEXCell[] cells)
		{
			_cells = cells;
		}

		/// <summary>One cell per column of the RootTable, in order.</summary>
		public GridEXCell[] Cells
		{
			get { return _cells; }
		}
	}

	public class GridEX : DataGridView
	{
		private GridEXTable _rootTable;
		private object _dataSource;
		private DataView _view;
		private FilterMode _filterMode = FilterMode.None;
		private bool _groupByBoxVisible;
		private bool _filling;
		private bool _writing;
		private GridEXRow _applyingFilterRow;

		/// <summary>
		/// Raised before the filter row's values are applied; handlers may change the FilterRow cells'
		/// values, which then filter the rows, or cancel.
		/// </summary>
		public event CancelEventHandler ApplyingFilter;

		public GridEX()
		{
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			RootTable = new GridEXTable();
		}

		public GridEXTable RootTable
		{
			get { return _rootTable; }
			set
			{
				if (_rootTable != null)
					_rootTable.Grid = null;
				_rootTable = value;
				if (_rootTable != null)
					_rootTable.Grid = this;
				BuildColumns();
			}
		}

		/// <summary>A DataTable or a DataView; it is handed back as it was given.</summary>
		public new object DataSource
		{
			get { return _dataSource; }
			set
			{
				if (_view != null)
					_view.ListChanged -= new ListChangedEventHandler(View_ListChanged);
				_dataSource = value;
				_view = value as DataView;
				if (_view == null && value is DataTable)
					_view = ((DataTable)value).DefaultView;
				if (_view != null)
					_view.ListChanged += new ListChangedEventHandler(View_ListChanged);
				FillRows();
			}
		}

		public FilterMode FilterMode
		{
			get { return _filterMode; }
			set
			{
				_filterMode = value;
				FillRows();
			}
		}

		/// <summary>Kept only; this grid has no group-by box.</summary>
		public bool GroupByBoxVisible
		{
			get { return _groupByBoxVisible; }
			set { _groupByBoxVisible = value; }
		}

		public InheritableBoolean RowHeaders
		{
			get { return RowHeadersVisible ? InheritableBoolean.True : InheritableBoolean.False; }
			set { RowHeadersVisible = value == InheritableBoolean.True; }
		}

		/// <summary>
		/// In FilterMode.Automatic the values typed in the filter row (during ApplyingFilter, the values
		/// about to be applied); otherwise null.
		/// </summary>
		public GridEXRow FilterRow
		{
			get
			{
				if (_filterMode != FilterMode.Automatic || _rootTable == null)
					return null;
				if (_applyingFilterRow != null)
					return _applyingFilterRow;
				GridEXCell[] cells = new GridEXCell[_rootTable.Columns.Count];
				for (int i = 0; i < cells.Length; i++)
					cells[i] = new GridEXCell(_rootTable.Columns[i], FilterText(i));
				return new GridEXRow(cells);
			}
		}

		private bool HasFilterRow
		{
			get { return _filterMode == FilterMode.Automatic && Rows.Count > 0 && Rows[0].Tag == null; }
		}

		private string FilterText(int column)
		{
			if (!HasFilterRow || column >= Rows[0].Cells.Count || Rows[0].Cells[column].Value == null)
				return "";
			return Rows[0].Cells[column].Value.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _view != null)
				_view.ListChanged -= new ListChangedEventHandler(View_ListChanged);
			base.Dispose(disposing);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			DefaultCellStyle.BackColor = BackColor;
			base.OnBackColorChanged(e);
		}

		internal void BuildColumns()
		{
			_filling = true;
			CurrentCell = null;
			Rows.Clear();
			Columns.Clear();
			_filling = false;
			if (_rootTable != null)
				foreach (GridEXColumn column in _rootTable.Columns)
				{
					DataGridViewColumn gridColumn;
					if (column.ColumnType == ColumnType.CheckBox || column.EditType == EditType.CheckBox)
						gridColumn = new DataGridViewCheckBoxColumn();
					else
						gridColumn = new DataGridViewTextBoxColumn();
					gridColumn.HeaderText = column.Caption;
					gridColumn.Width = column.Width;
					gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
					gridColumn.Tag = column;
					Columns.Add(gridColumn);
				}
			FillRows();
		}

		/// <summary>Shows the filter row (keeping its values) and one grid row per row of the view.</summary>
		private void FillRows()
		{
			string[] filterTexts = new string[Columns.Count];
			for (int i = 0; i < filterTexts.Length; i++)
				filterTexts[i] = FilterText(i);
			_filling = true;
			try
			{
				CurrentCell = null;
				Rows.Clear();
				if (Columns.Count == 0)
					return;
				if (_filterMode == FilterMode.Automatic)
				{
					// Text cells in every column, check-box columns too.
					DataGridViewRow filterRow = new DataGridViewRow();
					for (int i = 0; i < Columns.Count; i++)
					{
						DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
						cell.Value = filterTexts[i];
						filterRow.Cells.Add(cell);
					}
					filterRow.DefaultCellStyle.BackColor = SystemColors.Info;
					filterRow.Frozen = true;
					Rows.Add(filterRow);
				}
				if (_view == null)
					return;
				foreach (DataRowView rowView in _view)
				{
					object[] values = new object[Columns.Count];
					for (int i = 0; i < values.Length; i++)
					{
						string member = ((GridEXColumn)Columns[i].Tag).DataMember;
						if (member != null && rowView.Row.Table.Columns.Contains(member) && rowView[member] != DBNull.Value)
							values[i] = rowView[member];
					}
					Rows[Rows.Add(values)].Tag = rowView.Row;
				}
			}
			finally
			{
				_filling = false;
			}
		}

		private void View_ListChanged(object sender, ListChangedEventArgs e)
		{
			if (_writing)
				return;
			// Rows are rebuilt after the event that changed the view, not inside a grid edit.
			if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(FillRows));
			else
				FillRows();
		}

		/// <summary>Cells of data rows are not edited in place: check boxes are ticked by Toggle.</summary>
		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			if (e.RowIndex >= 0 && Rows[e.RowIndex].Tag != null)
				e.Cancel = true;
			base.OnCellBeginEdit(e);
		}

		protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnCellMouseClick(e);
			if (e.Button == MouseButtons.Left)
				Toggle(e.RowIndex, e.ColumnIndex);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Space && CurrentCell != null)
				Toggle(CurrentCell.RowIndex, CurrentCell.ColumnIndex);
		}

		/// <summary>Ticks or unticks a check box of a column whose EditType is CheckBox; the row gets it at once.</summary>
		private void Toggle(int rowIndex, int columnIndex)
		{
			if (rowIndex < 0 || columnIndex < 0 || Rows[rowIndex].Tag == null || ((GridEXColumn)Columns[columnIndex].Tag).EditType != EditType.CheckBox)
				return;
			DataGridViewCell cell = Rows[rowIndex].Cells[columnIndex];
			cell.Value = !(cell.Value is bool && (bool)cell.Value);
		}

		protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
		{
			base.OnCellValueChanged(e);
			if (_filling || e.RowIndex < 0 || e.ColumnIndex < 0)
				return;
			DataRow row = (DataRow)Rows[e.RowIndex].Tag;
			if (row == null)
			{
				if (IsHandleCreated)
					BeginInvoke(new MethodInvoker(ApplyFilter));
				else
					ApplyFilter();
				return;
			}
			string member = ((GridEXColumn)Columns[e.ColumnIndex].Tag).DataMember;
			object value = Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
			_writing = true;
			try
			{
				row[member] = value ?? DBNull.Value;
			}
			finally
			{
				_writing = false;
			}
		}

		/// <summary>
		/// Raises ApplyingFilter, then shows only the rows whose text, in each column with a filter value,
		/// is LIKE that value (so * matches any text).
		/// </summary>
		private void ApplyFilter()
		{
			if (_filterMode != FilterMode.Automatic || _view == null)
				return;
			_applyingFilterRow = FilterRow;
			try
			{
				CancelEventArgs e = new CancelEventArgs();
				if (ApplyingFilter != null)
					ApplyingFilter(this, e);
				if (e.Cancel)
					return;
				string filter = "";
				foreach (GridEXCell cell in _applyingFilterRow.Cells)
				{
					string member = cell.Column.DataMember;
					if (cell.Value == null || cell.Value == DBNull.Value || cell.Value.ToString() == "" || member == null || !_view.Table.Columns.Contains(member))
						continue;
					if (filter != "")
						filter += " AND ";
					filter += "Convert([" + member.Replace("]", "\\]") + "], 'System.String') LIKE '" + cell.Value.ToString().Replace("'", "''") + "'";
				}
				_writing = true;
				try
				{
					_view.RowFilter = filter;
				}
				finally
				{
					_writing = false;
				}
			}
			finally
			{
				_applyingFilterRow = null;
			}
			FillRows();
		}
	}
}
