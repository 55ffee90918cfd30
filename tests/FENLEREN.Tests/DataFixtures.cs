/*
 * Supplies two host interfaces the controls consume. TableFacade reads any SELECT through Query
 * and QueryBFL, and inserts named columns of a FreeDataRow as parameters. TableBindManager keeps a
 * position and edit mode over a DataTable's DefaultView. Every move and state change goes through
 * Go, which clamps the position and then calls the navigator's ManageButtons so its buttons follow
 * the new state.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FENLEREN.Data;
using FENLEREN.Infra.Tiers;
using FENLEREN.Infra.Tiers.Interfaces;
using FENLEREN.Infra.UI.Controls;
using Npgsql;

namespace FENLEREN.Tests
{
	/// <summary>
	/// The host's data facade over one table of the security database (handed in through the
	/// controls' Service): reads through Query + QueryBFL, inserts with parameters.
	/// </summary>
	public class TableFacade : IBusinessFacadeLayerBase
	{
		readonly string table, select;
		readonly string[] columns;

		/// <summary>
		/// insertColumns name both the table columns and the FreeDataRow keys Insert reads; the
		/// read-only facades in the tests pass none.
		/// </summary>
		public TableFacade(string table, string select, params string[] insertColumns)
		{
			this.table = table;
			this.select = select;
			columns = insertColumns;
		}

		public DataTableBase GetAll() { return GetByCriteria(null); }

		public DataTableBase GetByCriteria(Criteria criteria)
		{
			// GetAll comes through here with a null Criteria.
			return new QueryBFL().ExecuteDataTable(new Query(select) { Criteria = criteria });
		}

		/// <summary>
		/// A new DataTableBase built from the table name alone, not from running the select.
		/// </summary>
		public DataTableBase Data { get { return new DataTableBase(table); } }

		public Type DataTableType { get { return typeof(DataTableBase); } }

		public void Insert(FreeDataRow row, ref Identity identity)
		{
			// Column names go into the SQL text, while values are bound as @name parameters of
			// Unknown type, leaving PostgreSQL to infer each type; identity is left as passed.
			Database.Execute("INSERT INTO " + table + "(" + string.Join(",", columns) + ") VALUES (" + string.Join(",", columns.Select(n => "@" + n)) + ")",
				columns.Select(n => new NpgsqlParameter(n, NpgsqlTypes.NpgsqlDbType.Unknown) { Value = row[n] }).ToArray());
		}
	}

	/// <summary>
	/// The host's binding manager (handed in through BindingManager): a cursor over a DataTable's rows
	/// that refreshes its bar after each change of state. Save runs on SaveChanges before the rows are accepted.
	/// </summary>
	public class TableBindManager : IDataBindManager
	{
		public readonly DataTable Table;
		public readonly IDataNavigator Bar;
		/// <summary>
		/// A no-op default lets SaveChanges run when no handler is set.
		/// </summary>
		public Action<DataTable> Save = delegate { };
		/// <summary>
		/// Browse is the mode that moves, deletes, saves and rejects return to; Editing is what
		/// Edit switches to.
		/// </summary>
		public EditModeStyle Browse = EditModeStyle.None, Editing = EditModeStyle.EditMode;
		EditModeStyle mode;
		int pos;

		public TableBindManager(DataTable table, IDataNavigator bar)
		{
			Table = table;
			Bar = bar;
			// The navigator is linked back to this manager before the first Go calls its
			// ManageButtons.
			bar.BindingManager = this;
			Go(0, Browse);
		}

		DataView View { get { return Table.DefaultView; } }
		public DataRowView Current { get { return pos < 0 ? null : View[pos]; } }
		public EditModeStyle EditMode { get { return mode; } }
		/// <summary>
		/// BOF and EOF both report only an empty view, not the cursor at an end; IsFirst and IsLast
		/// cover the ends.
		/// </summary>
		public bool BOF { get { return RecCount == 0; } }
		public bool EOF { get { return RecCount == 0; } }
		public int CurrentPos { get { return pos; } }
		public int RecCount { get { return View.Count; } }
		public bool IsFirst() { return pos <= 0; }
		public bool IsLast() { return pos >= RecCount - 1; }
		public void MoveFirst() { Go(0, Browse); }
		public void MovePrevious() { Go(pos - 1, Browse); }
		public void MoveNext() { Go(pos + 1, Browse); }
		public void MoveLast() { Go(RecCount - 1, Browse); }
		/// <summary>
		/// Move takes a 1-based position: Move(1) goes to index 0.
		/// </summary>
		public void Move(int position) { Go(position - 1, Browse); }
		/// <summary>
		/// The new row goes to the table's end and the cursor to the last view row, in AddMode.
		/// </summary>
		public void AddNew() { Table.Rows.Add(Table.NewRow()); Go(RecCount - 1, EditModeStyle.AddMode); }
		public void Edit() { Go(pos, Editing); }
		public void Delete() { Current.Delete(); Go(pos, Browse); }
		/// <summary>
		/// Save sees the pending changes before AcceptChanges clears their row states.
		/// </summary>
		public void SaveChanges() { Save(Table); Table.AcceptChanges(); Go(pos, Browse); }
		public void RejectChanges() { Table.RejectChanges(); Go(pos, Browse); }

		public void Go(int position, EditModeStyle newMode)
		{
			// Clamps to 0..RecCount-1, or to -1 when empty so Current is null; with 5 rows, Go(7)
			// lands on 4 and Go(-1) on 0.
			pos = Math.Max(Math.Min(position, RecCount - 1), RecCount == 0 ? -1 : 0);
			mode = newMode;
			Bar.ManageButtons();
		}
	}
}
