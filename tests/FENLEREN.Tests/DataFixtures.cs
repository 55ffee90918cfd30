using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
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
	/// controls' Service, as DESIGN.md says): reads through Query + QueryBFL, inserts with parameters.
	/// </summary>
	public class TableFacade : IBusinessFacadeLayerBase
	{
		readonly string table, select;
		readonly string[] columns;
		public int Reads;

		public TableFacade(string table, string select, params string[] insertColumns)
		{
			this.table = table;
			this.select = select;
			columns = insertColumns;
		}

		public DataTableBase GetAll() { return GetByCriteria(null); }

		public DataTableBase GetByCriteria(Criteria criteria)
		{
			Reads++;
			return new QueryBFL().ExecuteDataTable(new Query(select) { Criteria = criteria });
		}

		public DataTableBase Data { get { return new DataTableBase(table); } }

		public Type DataTableType { get { return typeof(DataTableBase); } }

		public void Insert(FreeDataRow row, ref Identity identity)
		{
			using (var c = new NpgsqlConnection(QueryBFL.ConnectionString))
			using (var cmd = new NpgsqlCommand("INSERT INTO " + table + "(" + string.Join(",", columns) + ") VALUES (" + string.Join(",", columns.Select(n => "@" + n)) + ")", c))
			{
				foreach (string n in columns)
					cmd.Parameters.Add(new NpgsqlParameter(n, NpgsqlTypes.NpgsqlDbType.Unknown) { Value = row[n] });
				c.Open();
				cmd.ExecuteNonQuery();
			}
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
		public Action<DataTable> Save = delegate { };
		public EditModeStyle Browse = EditModeStyle.None;
		EditModeStyle mode;
		int pos;

		public TableBindManager(DataTable table, IDataNavigator bar)
		{
			Table = table;
			Bar = bar;
			bar.BindingManager = this;
			Go(0, Browse);
		}

		DataView View { get { return Table.DefaultView; } }
		public DataRowView Current { get { return pos < 0 ? null : View[pos]; } }
		public EditModeStyle EditMode { get { return mode; } }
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
		public void Move(int position) { Go(position - 1, Browse); }
		public void AddNew() { Table.Rows.Add(Table.NewRow()); Go(RecCount - 1, EditModeStyle.AddMode); }
		public void Edit() { Go(pos, EditModeStyle.EditMode); }
		public void Delete() { Current.Delete(); Go(pos, Browse); }
		public void SaveChanges() { Save(Table); Table.AcceptChanges(); Go(pos, Browse); }
		public void RejectChanges() { Table.RejectChanges(); Go(pos, Browse); }

		public void Go(int position, EditModeStyle newMode)
		{
			pos = Math.Max(Math.Min(position, RecCount - 1), RecCount == 0 ? -1 : 0);
			mode = newMode;
			Bar.ManageButtons();
		}
	}

	/// <summary>Forms, clicks, keys and message boxes for the data-control tests.</summary>
	public static class Ui
	{
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>A shown form holding the controls; disposed by the caller.</summary>
		public static Form Show(params Control[] controls)
		{
			var f = new Form { Width = 600, Height = 400 };
			int y = 10;
			foreach (Control c in controls)
			{
				c.Location = new System.Drawing.Point(10, y);
				y += c.Height + 10;
				f.Controls.Add(c);
			}
			f.Show();
			Pump();
			return f;
		}

		public static void Pump()
		{
			for (int i = 0; i < 5; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		public static T Get<T>(object o, string field)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo fi = t.GetField(field, Private);
				if (fi != null)
					return (T)fi.GetValue(o);
			}
			throw new MissingFieldException(field);
		}

		public static void Click(object owner, string button)
		{
			Get<Button>(owner, button).PerformClick();
			Pump();
		}

		/// <summary>Keys typed into the focused control, as SendKeys gives them to the application.</summary>
		public static void Keys(Control target, string keys)
		{
			target.Focus();
			Pump();
			SendKeys.SendWait(keys);
			Pump();
		}

		/// <summary>Runs body; each message box it opens is closed and its text returned, in order.</summary>
		public static List<string> Messages(Action body)
		{
			var texts = new List<string>();
			Database.Drive(body, f =>
			{
				if (f.GetType().Name == "MessageBoxForm")
				{
					texts.Add(Get<string>(f, "msgbox_text"));
					f.Close();
				}
			});
			return texts;
		}
	}
}
