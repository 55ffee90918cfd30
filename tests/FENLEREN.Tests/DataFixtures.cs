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

		public TableFacade(string table, string select, params string[] insertColumns)
		{
			this.table = table;
			this.select = select;
			columns = insertColumns;
		}

		public DataTableBase GetAll() { return GetByCriteria(null); }

		public DataTableBase GetByCriteria(Criteria criteria)
		{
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
		public EditModeStyle Browse = EditModeStyle.None, Editing = EditModeStyle.EditMode;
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
		public void Edit() { Go(pos, Editing); }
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

	/// <summary>
	/// Runs a form as the program does (its own modal message loop) while a timer plays the user's
	/// steps, one a tick: a string is keys (SendKeys syntax) typed into the focused control, one key
	/// event a tick; an Action is anything else. A message box that comes up is read and closed
	/// first. When the steps are done (or one failed) the open windows are closed.
	/// </summary>
	public static class Ui
	{
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;
		const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;
		static readonly Type xplat = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
		static readonly List<Exception> errors = new List<Exception>();

		static Ui()
		{
			Application.ThreadException += (s, e) => errors.Add(e.Exception);
		}

		/// <summary>The message box texts seen, in order.</summary>
		public static List<string> Run(Form form, params object[] steps)
		{
			var queue = new Queue<Action>();
			foreach (object step in steps)
				if (step is string)
				{
					typeof(SendKeys).GetMethod("Parse", Static).Invoke(null, new object[] { step });
					var keys = (System.Collections.Queue)typeof(SendKeys).GetField("keys", Static).GetValue(null);
					while (keys.Count > 0)
					{
						object key = keys.Dequeue();
						queue.Enqueue(() => Post(key));
					}
				}
				else
					queue.Enqueue((Action)step);
			var texts = new List<string>();
			var open = Application.OpenForms.Cast<Form>().ToList();
			errors.Clear();
			var timer = new Timer { Interval = 40 };
			timer.Tick += delegate
			{
				// Steps run from the form's loop, not from the tick, so the timer still ticks in a
				// message box that a step opens.
				Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "MessageBoxForm");
				if (box != null)
				{
					texts.Add(Get<string>(box, "msgbox_text"));
					box.BeginInvoke((Action)box.Close);
				}
				else if (queue.Count > 0 && errors.Count == 0)
				{
					Action step = queue.Dequeue();
					form.BeginInvoke((Action)delegate
					{
						try { step(); }
						catch (Exception e) { errors.Add(e); }
					});
				}
				else	// done (or failed): the windows still open are closed, the last opened first
				{
					Form last = Application.OpenForms.Cast<Form>().Last();
					last.BeginInvoke((Action)last.Close);
				}
			};
			timer.Start();
			try { form.ShowDialog(); }
			finally
			{
				timer.Dispose();
				foreach (Form f in Application.OpenForms.Cast<Form>().Except(open).ToList())
					f.Dispose();
				form.Dispose();	// with its controls' hot keys
			}
			if (errors.Count > 0)
				throw new Exception("the form failed", errors[0]);
			return texts;
		}

		/// <summary>A form holding the controls, one under the other.</summary>
		public static Form Form(params Control[] controls)
		{
			var f = new Form { Width = 600, Height = 400, StartPosition = FormStartPosition.Manual };
			int y = 10;
			foreach (Control c in controls)
			{
				c.Location = new System.Drawing.Point(10, y);
				y += c.Height + 10;
				f.Controls.Add(c);
			}
			return f;
		}

		static void Post(IntPtr window, int msg, int wParam, int lParam)
		{
			xplat.GetMethods(Static).First(m => m.Name == "PostMessage" && m.GetParameters().Length == 4).Invoke(null, new object[]
				{ window, Enum.ToObject(typeof(Form).Assembly.GetType("System.Windows.Forms.Msg"), msg), (IntPtr)wParam, (IntPtr)lParam });
		}

		/// <summary>
		/// One key event of SendKeys' queue, as an X key event to the focused window (so the keyboard
		/// state, Ctrl among it, follows); Esc and F1-F24, which Mono's X keyboard maps to wrong keys, are posted.
		/// </summary>
		static void Post(object key)
		{
			Func<string, int> field = n =>
			{
				object v = key.GetType().GetField(n, Private).GetValue(key);
				return v is IntPtr ? (int)(IntPtr)v : Convert.ToInt32(v);
			};
			IntPtr focus = (IntPtr)xplat.GetMethod("GetFocus", Static).Invoke(null, null);
			Keys vk = (Keys)field("wParam");
			if (vk == Keys.Escape || vk >= Keys.F1 && vk <= Keys.F24)
				Post(focus, field("message"), (int)vk, field("lParam"));
			else
				xplat.GetMethod("SendInput", Static).Invoke(null, new object[] { focus, new System.Collections.Queue(new[] { key }) });
		}

		/// <summary>A key pressed in the control (its window gets the key messages).</summary>
		public static void Press(Control c, Keys key)
		{
			Post(c.Handle, 0x100, (int)key, 0);
			Post(c.Handle, 0x101, (int)key, 0);
		}

		/// <summary>A left-button click (or double-click) at a point of the control, as mouse messages.</summary>
		public static void Click(Control c, System.Drawing.Point p, bool twice = false)
		{
			foreach (int m in twice ? new[] { 0x201, 0x202, 0x203, 0x202 } : new[] { 0x201, 0x202 })
				Post(c.Handle, m, m == 0x202 ? 0 : 1, (p.Y << 16) | p.X);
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

		/// <summary>Clicks a button held in a field of owner.</summary>
		public static void Click(object owner, string button)
		{
			Get<Button>(owner, button).PerformClick();
		}
	}
}
