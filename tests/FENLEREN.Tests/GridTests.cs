/*
 * Drives a real FENLEREN DataGrid on a shown WinForms form, the way a user would. Each test builds
 * a string-column DataTable (or a list), binds it through Open with one table style, then sends
 * keys, wheel turns and clicks. It then checks the grid's private copy of the data, its events,
 * the message boxes it shows, or pixels drawn in a snapshot. Keys and wheel turns go straight to
 * the window handles through the WinForms assembly's internal XplatUI.SendMessage, found by
 * reflection. Any exception raised in a UI handler is collected and fails the test when it is
 * disposed. GridUsers and GridCountingSequence give the grid a PostgreSQL-backed facade and a
 * predictable ID source.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FENLEREN.Data;
using FENLEREN.Infra.SequenceManagement;
using FENLEREN.Infra.Tiers;
using FENLEREN.Infra.Tiers.Interfaces;
using FENLEREN.Infra.UI.Controls;
using FENLEREN.Infra.UI.Controls.Grid;
using Xunit;
using DataGrid = FENLEREN.Infra.UI.Controls.Grid.DataGrid;
using TextColumn = FENLEREN.Infra.UI.Controls.Grid.DataGridTextBoxColumn;

namespace FENLEREN.Tests
{
	/// <summary>The users table through the project's data path (QueryBFL on PostgreSQL): the host's facade.</summary>
	public class GridUsers : IBusinessFacadeLayerBase
	{
		/// <summary>
		/// The type DataTableType reports; FacadeRelation in NewRowsGetKeyDefaultsAndMissingColumns
		/// gets GridOrdersTable here, the type the counting sequence is registered under.
		/// </summary>
		private readonly Type tableType;
		public GridUsers(Type tableType) { this.tableType = tableType; }
		public DataTableBase GetAll() { return GetByCriteria(null); }
		/// <summary>
		/// A null criteria, as GetAll passes, leaves the query unfiltered; any criteria given is
		/// attached to the query unchanged.
		/// </summary>
		public DataTableBase GetByCriteria(Criteria criteria)
		{
			return new QueryBFL().ExecuteDataTable(new Query("SELECT id, name, firstname FROM users") { Criteria = criteria });
		}
		/// <summary>
		/// Runs the query again on every read; nothing is cached.
		/// </summary>
		public DataTableBase Data { get { return GetAll(); } }
		/// <summary>
		/// Rows added in the grid are never written back through this facade.
		/// </summary>
		public void Insert(FreeDataRow row, ref Identity identity) { throw new NotSupportedException(); }
		public Type DataTableType { get { return tableType; } }
	}

	public class GridOrdersTable : DataTableBase { }

	/// <summary>
	/// All three properties start null, which the second item in CellsOfAListItemWithoutValuesEdit
	/// relies on.
	/// </summary>
	public class GridItem { public string S { get; set; } public string K { get; set; } public string D { get; set; } }

	/// <summary>Gives ID 101, 102, … to new rows of its table type.</summary>
	public class GridCountingSequence : ISequence
	{
		/// <summary>
		/// Starts at 100 so the first Generate, with the pre-increment, gives 101. The counter
		/// belongs to the instance, and the table type passed in is ignored.
		/// </summary>
		private int last = 100;
		public Identity Generate(Type dataTableType)
		{
			Identity id = new Identity();
			id["ID"] = ++last;
			return id;
		}
	}

	/// <summary>The grid's jobs, run as a user runs them: a real DataGrid on a form, keys and clicks sent to it.</summary>
	public class GridTests : IDisposable
	{
		/// <summary>
		/// Internal WinForms types looked up by name; Send needs both to reach SendMessage with the
		/// right parameter types.
		/// </summary>
		static readonly Type XplatUI = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
		static readonly Type Msg = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
		readonly Form form = new Form { Width = 760, Height = 260 };
		/// <summary>
		/// Filled by OnError from Application.ThreadException, so exceptions swallowed by the
		/// message loop still fail the test.
		/// </summary>
		readonly List<Exception> errors = new List<Exception>();
		DataGrid grid;

		/// <summary>
		/// xUnit builds a new instance for each test, so the handler hook and Database.Seed run
		/// before every test.
		/// </summary>
		public GridTests()
		{
			Application.ThreadException += OnError;
			Database.Seed();
		}

		/// <summary>
		/// Unhooks and disposes the form first, so a failed Assert.Empty still leaves no handler or
		/// window behind.
		/// </summary>
		public void Dispose()
		{
			Application.ThreadException -= OnError;
			form.Dispose();
			Assert.Empty(errors);
		}

		void OnError(object sender, ThreadExceptionEventArgs e) { errors.Add(e.Exception); }

		/// <summary>
		/// The grid binds its own copy of the table passed to Open (EditsAPrivateCopy... asserts
		/// this), so tests read results here, not from their source table.
		/// </summary>
		DataTable Shown { get { return (DataTable)grid.DataSource; } }

		/// <summary>A grid with one table style of these columns on a shown form, bound to table.</summary>
		DataGrid Open(DataTable table, params DataGridColumnStyle[] columns)
		{
			// Uses a users facade typed as plain DataTableBase as the relation when a test needs
			// no particular one.
			return Open(table, new GridUsers(typeof(DataTableBase)), columns);
		}

		DataGrid Open(DataTable table, object relation, params DataGridColumnStyle[] columns)
		{
			// An existing grid is reused, so a test can set properties such as ReadOnly before the
			// styles are added (GridMadeReadOnlyBeforeItsStylesShowsNoEditor).
			grid = grid ?? new DataGrid { Dock = DockStyle.Fill };
			form.Controls.Add(grid);
			// The style's MappingName must equal the table name for the grid to apply these
			// columns to the table.
			DataGridTableStyle style = new DataGridTableStyle { MappingName = table.TableName };
			foreach (DataGridColumnStyle c in columns)
				style.GridColumnStyles.Add(c);
			grid.TableStyles.Add(style);
			// Relation is set before DataSource, so it is already in place when the table is
			// bound.
			grid.Relation = relation;
			grid.DataSource = table;
			// Showing, focusing and pumping messages creates handles and lays out cells, which
			// GetCellBounds, Key and Send need.
			form.Show();
			grid.Focus();
			Application.DoEvents();
			return grid;
		}

		/// <summary>
		/// Every column is added without a type and so holds strings. AcceptChanges marks the
		/// seeded rows Unchanged, so a later GetChanges reports only what the test edits.
		/// </summary>
		static DataTable Table(string name, string columns, params object[][] rows)
		{
			DataTable t = new DataTableBase(name);
			foreach (string c in columns.Split(','))
				t.Columns.Add(c);
			foreach (object[] r in rows)
				t.Rows.Add(r);
			t.AcceptChanges();
			return t;
		}

		/// <summary>
		/// Sets mapping and header to the same name and returns the column with its own type, so
		/// typed settings can follow.
		/// </summary>
		static T Column<T>(string mapping, T column) where T : DataGridColumnStyle
		{
			column.MappingName = mapping;
			column.HeaderText = mapping;
			return column;
		}

		static void Send(Control c, int msg, int wParam, int lParam)
		{
			// Enum.ToObject turns the int into the internal Msg enum the method expects. Reading
			// c.Handle creates the window if it does not exist yet.
			XplatUI.GetMethod("SendMessage", BindingFlags.Static | BindingFlags.NonPublic, null,
				new[] { typeof(IntPtr), Msg, typeof(IntPtr), typeof(IntPtr) }, null)
				.Invoke(null, new object[] { c.Handle, Enum.ToObject(Msg, msg), (IntPtr)wParam, (IntPtr)lParam });
		}

		/// <summary>
		/// Depth-first; the root itself is checked before its children, and the first focused
		/// control found is returned.
		/// </summary>
		static Control Focused(Control root)
		{
			if (root.Focused) return root;
			foreach (Control c in root.Controls)
			{
				Control f = Focused(c);
				if (f != null) return f;
			}
			return null;
		}

		/// <summary>A key pressed on the focused control: pre-processed as the message loop does, then delivered.</summary>
		void Key(Keys key, char ch = '\0')
		{
			// An editor hosted in the grid usually holds the focus; the grid is the fallback when
			// nothing on the form does.
			Control c = Focused(form) ?? grid;
			// The full key, modifiers included, goes to pre-processing, where command and dialog
			// keys such as Tab, Enter and arrows are handled.
			Message m = Message.Create(c.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
			// When pre-processing handled the key, the down and character messages are skipped,
			// but the up message is still sent. The delivered messages carry only the key code,
			// with modifiers stripped.
			if (c.PreProcessControlMessage(ref m) != PreProcessControlState.MessageProcessed)
			{
				Send(c, 0x100, (int)(key & Keys.KeyCode), 0);
				if (ch != '\0') Send(c, 0x102, ch, 0);
			}
			Send(c, 0x101, (int)(key & Keys.KeyCode), 0);
			Application.DoEvents();
		}

		/// <summary>
		/// A letter's upper-case code equals its Keys value, and a digit's code equals Keys.D0 to
		/// D9; "a5" becomes Keys.A with 'a', then Keys.D5 with '5'.
		/// </summary>
		void Type(string text)
		{
			foreach (char ch in text)
				Key((Keys)char.ToUpper(ch), ch);
		}

		/// <summary>The mouse wheel turned over the grid: notches down (negative: up).</summary>
		void Wheel(int notches)
		{
			// The wheel delta goes in the high word of wParam, 120 per notch, and a negative delta
			// scrolls down: Wheel(1) sends -120 << 16.
			Send(grid, 0x20A, (-120 * notches) << 16, 0);
			Application.DoEvents();
		}

		static void Click(Control c, Point p)
		{
			Ui.Click(c, p);
			Application.DoEvents();
		}

		/// <summary>
		/// Finds a direct child of the grid by name; an unknown name throws on the [0] index.
		/// </summary>
		void Button(string name) { Click(grid.Controls.Find(name, false)[0], new Point(5, 5)); }

		void ClickCell(int row, int col)
		{
			// Clicks the cell's centre, so it depends on the row being laid out and on screen.
			Rectangle r = grid.GetCellBounds(row, col);
			Click(grid, new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
		}

		Bitmap Snapshot()
		{
			Bitmap bmp = new Bitmap(grid.Width, grid.Height);
			grid.DrawToBitmap(bmp, new Rectangle(0, 0, grid.Width, grid.Height));
			return bmp;
		}

		/// <summary>
		/// Compares whole ARGB values, so only exact colour matches count, not near shades.
		/// </summary>
		static int Count(Bitmap bmp, Rectangle r, Color colour)
		{
			int n = 0;
			for (int x = r.Left; x < r.Right; x++)
				for (int y = r.Top; y < r.Bottom; y++)
					if (bmp.GetPixel(x, y).ToArgb() == colour.ToArgb()) n++;
			return n;
		}

		/// <summary>
		/// Null and DBNull both join as empty text, so a row with an empty ID reads "|b|x".
		/// </summary>
		static string Row(DataRow r) { return string.Join("|", r.ItemArray); }

		// ---- jobs ----

		[Fact]
		public void EditsAPrivateCopyOfAFacadeTableAndHandsItBack()
		{
			// Clicking row 1, column 0 and typing "z" replaces "b"; clicking another cell ends the
			// edit. The source still holds "b", while the grid's copy and its single changed row
			// hold "z".
			DataTable source = Table("T", "A,B", new object[] { "a", "1" }, new object[] { "b", "2" });
			Open(source, Column("A", new TextColumn()), Column("B", new TextColumn()));
			Assert.NotSame(source, Shown);
			ClickCell(1, 0);
			Type("z");
			ClickCell(0, 0);

			Assert.Equal("b", source.Rows[1]["A"]);
			Assert.Equal("z", grid.GetDataSource().Rows[1]["A"]);
			DataTable changes = grid.GetChanges();
			Assert.Equal("z|2", Row(Assert.Single(changes.Rows.Cast())));
		}

		[Fact]
		public void ToolbarAddsCopiesDeletesAndMoves()
		{
			// Column ID is a label column, so the row navigation and copy buttons below work on A
			// and B.
			Open(Table("T", "ID,A,B", new object[] { "1", "a", "x" }, new object[] { "2", "b", "y" }, new object[] { "3", "c", "z" }),
				Column("ID", new DataGridLabelColumn()), Column("A", new TextColumn()), Column("B", new TextColumn()));
			Button("lblLast"); Assert.Equal(2, grid.CurrentRowIndex);
			Button("lblPrev"); Assert.Equal(1, grid.CurrentRowIndex);
			Button("lblFirst"); Assert.Equal(0, grid.CurrentRowIndex);
			Button("lblNext"); Assert.Equal(1, grid.CurrentRowIndex);

			// At row 1, column B, lblCopyColumn copies the value above (row 0's "x") over "y",
			// giving "2|b|x".
			grid.CurrentCell = new DataGridCell(1, 2);
			Button("lblCopyColumn");
			Assert.Equal("2|b|x", Row(Shown.Rows[1]));

			// Rows 0 and 2 are selected together and deleted in one click; DataTable.Select()
			// omits deleted rows, leaving only "2|b|x".
			grid.Select(0);
			grid.Select(2);
			Button("lblDelete");
			Assert.Equal(new[] { "2|b|x" }, Shown.Select().Select(Row));

			// The new row copies A and B from the remaining row but not the label column ID, so it
			// reads "|b|x". The view count of 2 shows no extra blank row is left behind.
			Button("lblNew");
			Button("lblCopyRow");
			Button("lblFirst");
			Assert.Equal(new[] { "2|b|x", "|b|x" }, Shown.Select().Select(Row));
			Assert.Equal(2, Shown.DefaultView.Count);
		}

		[Fact]
		public void ToolbarSwitchesAndEditLock()
		{
			Open(Table("T", "A", new object[] { "a" }), Column("A", new TextColumn()));
			Func<string, Control> b = n => grid.Controls.Find(n, false)[0];
			// Each Allow switch disables its own button.
			grid.AllowInsert = false; grid.AllowDelete = false; grid.AllowCopyRow = false; grid.AllowCopyColumn = false;
			Assert.False(b("lblNew").Enabled || b("lblDelete").Enabled || b("lblCopyRow").Enabled || b("lblCopyColumn").Enabled);
			grid.AllowInsert = true;
			// EditLock makes the columns read-only and disables lblNew even while AllowInsert is
			// true. Releasing it re-enables lblNew, but lblDelete stays off because AllowDelete is
			// still false.
			grid.EditLock = true;
			Assert.True(grid.TableStyles[0].GridColumnStyles[0].ReadOnly);
			Assert.False(b("lblNew").Enabled);
			grid.EditLock = false;
			Assert.True(b("lblNew").Enabled);
			Assert.False(b("lblDelete").Enabled);

			Bitmap counted = Snapshot();
			grid.ShowCount = false;
			Bitmap uncounted = Snapshot();
			// A 60×10 strip of caption just right of the toolbar. Hiding the row count there must
			// leave more plain caption background pixels.
			Rectangle caption = new Rectangle(b("lblLast").Right + 5, 5, 60, 10);
			Assert.True(Count(counted, caption, grid.CaptionBackColor) < Count(uncounted, caption, grid.CaptionBackColor));

			grid.ShowToolbar = false;
			foreach (string n in new[] { "lblNew", "lblDelete", "lblCopyRow", "lblCopyColumn", "lblFirst", "lblPrev", "lblNext", "lblLast" })
				Assert.False(b(n).Visible, n);
		}

		[Fact]
		public void EnterTabAndArrowsMoveToTheNextEditableCell()
		{
			// Column B is a label column, so every move below skips it: A to C in the same row, C
			// to A of the next row.
			Open(Table("T", "A,B,C", new object[] { null, "2", null }, new object[] { null, "5", null }),
				Column("A", new TextColumn()), Column("B", new DataGridLabelColumn()), Column("C", new TextColumn()));
			grid.CurrentCell = new DataGridCell(0, 0);
			Key(Keys.Enter); Assert.Equal(new DataGridCell(0, 2), grid.CurrentCell);
			Key(Keys.Tab); Assert.Equal(new DataGridCell(1, 0), grid.CurrentCell);
			Key(Keys.Tab | Keys.Shift); Assert.Equal(new DataGridCell(0, 2), grid.CurrentCell);
			Key(Keys.Right); Assert.Equal(new DataGridCell(1, 0), grid.CurrentCell);
			Key(Keys.Left); Assert.Equal(new DataGridCell(0, 2), grid.CurrentCell);
			// With right-to-left layout, Left steps forward and Right back.
			grid.RightToLeft = RightToLeft.Yes;
			Key(Keys.Left); Assert.Equal(new DataGridCell(1, 0), grid.CurrentCell);
			Key(Keys.Right); Assert.Equal(new DataGridCell(0, 2), grid.CurrentCell);

			// Added after the grid, so it comes next in tab order. Under EditLock, Enter leaves
			// the grid for it.
			System.Windows.Forms.TextBox next = new System.Windows.Forms.TextBox();
			form.Controls.Add(next);
			grid.EditLock = true;
			grid.Focus();
			Key(Keys.Enter);
			Assert.True(next.Focused);
		}

		[Fact]
		public void DeleteKeyAsksFirstWhenNotifyMessageIsOn()
		{
			Open(Table("T", "A", new object[] { "a" }, new object[] { "b" }), Column("A", new TextColumn()));
			grid.NotifyMessage = true;
			grid.Select(0);
			// Ui.Answer returns the texts of the message boxes shown during the action, answering
			// each with the given button. "No" keeps both rows, "Yes" deletes the selected first
			// one.
			Assert.Equal(new[] { "ركورد حذف شود؟" }, Ui.Answer("No", () => Key(Keys.Delete)));
			Assert.Equal(2, Shown.Select().Length);
			grid.Focus();
			grid.Select(0);
			Ui.Answer("Yes", () => Key(Keys.Delete));
			Assert.Equal(new[] { "b" }, Shown.Select().Select(Row));

			grid.EditLock = true;
			grid.Select(0);
			// Under EditLock, Delete shows no question at all.
			Assert.Empty(Ui.Answer("Yes", () => Key(Keys.Delete)));
		}

		[Fact]
		public void ValidateReportsAnEmptyRequiredCellOrADuplicateKeyAndMovesToIt()
		{
			DataTable t = Table("T", "A,B", new object[] { "1", "x" }, new object[] { "2", "y" }, new object[] { "3", null }, new object[] { "4", "w" });
			// Column A must be unique; column B is marked Required below, which adds "*" to its
			// header.
			t.Constraints.Add(new UniqueConstraint(t.Columns["A"]));
			TextColumn b = Column("B", new TextColumn());
			b.Required = true;
			Open(t, Column("A", new TextColumn()), b);
			Assert.Equal("B*", b.HeaderText);
			// The deleted first row is not shown, so the row with A = "3" and an empty B sits at
			// grid row 1. Validate(true) reports it and moves to (1, 1).
			Shown.Rows[0].Delete();

			bool valid = true;
			Assert.Equal(new[] { "مقدار فيلد را پر كنيد" }, Ui.Answer("OK", () => valid = grid.Validate(true)));
			Assert.False(valid);
			Assert.Equal(new DataGridCell(1, 1), grid.CurrentCell);

			// Rows indexes still count the deleted row: Rows[2] is "3", and Rows[3] ("4") is given
			// A = "2", which duplicates grid row 0. CheckConstraints reports it and moves there.
			Shown.Rows[2]["B"] = "z";
			Shown.Rows[3]["A"] = "2";
			Assert.True(grid.Validate(false));
			Assert.Equal(new[] { "ركورد تكراري است" }, Ui.Answer("OK", () => valid = grid.CheckConstraints()));
			Assert.False(valid);
			Assert.Equal(0, grid.CurrentRowIndex);
		}

		[Fact]
		public void NewRowsGetKeyDefaultsAndMissingColumns()
		{
			SequenceManager.Register(typeof(GridOrdersTable), new GridCountingSequence());
			// The existing row only sets the widths and types of the base columns. Assertions are
			// made on the row the toolbar adds.
			DataTable t = Table("T", "ID,A,C,K,D,L", new object[] { "1", "a", "1", "7", "1402/03/01", "l" });
			DataGridComboBoxColumn k = Column("K", new DataGridComboBoxColumn("Text", "Value") { DefaultValue = "8" });
			DataGridLookupColumn u = Column("U", new DataGridLookupColumn(new GridUsers(null), "name", "firstname", "id", new ColumnDescriptorCollection()) { SelfSupport = true });
			DataGridDateTimePickerColumn d = Column("D", new DataGridDateTimePickerColumn());
			// The relation's facade reports GridOrdersTable, the type registered with the counting
			// sequence above, so the new row's ID is that sequence's first value, "101".
			Open(t, new FacadeRelation(new GridUsers(typeof(GridOrdersTable))),
				Column("ID", new DataGridLabelColumn()), new DataGridAutoNumColumn(),
				Column("A", new TextColumn { DefaultValue = "new" }), Column("C", new DataGridCheckBoxColumn { DefaultValue = "1" }), k, d,
				Column("L", new DataGridLabelColumn { DefaultValue = "lbl" }), new DataGridButtonColumn("BTN", "Go"), new DataGridLinkLabelColumn("LNK", "Open"),
				Column("X", new DataGridCheckBoxColumn { BaseTable = false }), Column("Y", new TextColumn { BaseTable = false }), u);

			// Columns the table lacks are added on binding: one each for auto-number, button, link
			// and the two BaseTable = false columns, plus UCode and UTitle for lookup column U.
			foreach (string c in new[] { "AutoNumCol", "BTN", "LNK", "X", "Y", "UCode", "UTitle" })
				Assert.True(Shown.Columns.Contains(c), c);
			Button("lblNew");
			Button("lblFirst");
			DataRow added = Shown.Rows[1];
			Assert.Equal("101", added["ID"]);
			string today = FENLEREN.Infra.Common.Utils.DateHelper.ToShortDateString(DateTime.Today);
			// Each new-row value comes from its column's DefaultValue, except D, which gets
			// today's date, and X, an unmapped check box, which starts at "0".
			Assert.Equal("new|1|8|" + today + "|lbl|0", string.Join("|", added["A"], added["C"], added["K"], added["D"], added["L"], added["X"]));

			// With every column at 30 pixels, the grid's width change goes to the last column,
			// lookup u. Shrinking and growing the docked form by 100 must widen u by exactly 100.
			foreach (DataGridColumnStyle c in grid.TableStyles[0].GridColumnStyles)
				c.Width = 30;
			form.Width -= 100;
			Application.DoEvents();
			int width = u.Width;
			form.Width += 100;
			Application.DoEvents();
			Assert.Equal(width + 100, u.Width);
		}

		[Fact]
		public void CellsEditTextCheckComboDateAndLookup()
		{
			DataTable t = Table("T", "S,N,C,K,F,D,U,UCode,UTitle", new object[] { "s", "1", "0", "1", null, "1402/03/01", null, null, null });
			DataGridComboBoxColumn k = Column("K", new DataGridComboBoxColumn("Text", "Value"));
			k.Items.Add("one", "1");
			k.Items.Add("two", "2");
			DataGridComboBoxColumn f = Column("F", new DataGridComboBoxColumn(new GridUsers(null), "firstname", "name"));
			DataGridLookupColumn u = Column("U", new DataGridLookupColumn(new GridUsers(null), "name", "firstname", "id", new ColumnDescriptorCollection()) { CodeField = "UCode", TextField = "UTitle" });
			Open(t, Column("S", new TextColumn()), Column("N", new TextColumn(ExType.Int)), Column("C", new DataGridCheckBoxColumn()), k, f,
				Column("D", new DataGridDateTimePickerColumn()), u);
			List<string> changing = new List<string>(), changed = new List<string>();
			// Changing reports column name, row number and value, for example "N0=15"; Changed
			// reports the DataColumn name and proposed value.
			grid.ColumnValueChanging += (s, e) => changing.Add(e.ColName + e.RowNo + "=" + e.Value);
			grid.ColumnValueChanged += (s, e) => changed.Add(e.Column.ColumnName + "=" + e.ProposedValue);

			// N is an Int text column. After End, "a" is refused and "5" appended to "1", giving
			// "15".
			ClickCell(0, 1);
			Key(Keys.End);
			Type("a5");
			Assert.Contains("N0=15", changing);
			Key(Keys.Enter);
			Key(Keys.Space, ' ');
			Assert.True(((System.Windows.Forms.CheckBox)Focused(form)).Checked);
			// Enter moves from the check box to combo K; index 1 picks "two", stored as "2".
			Key(Keys.Enter);
			((System.Windows.Forms.ComboBox)Focused(form)).SelectedIndex = 1;
			Key(Keys.Enter);
			// Combo F lists users from the facade. Its first item is a fixed prompt, and picking a
			// user by display text stores that user's name, "admin", in F.
			System.Windows.Forms.ComboBox users = (System.Windows.Forms.ComboBox)Focused(form);
			Assert.Equal("--انتخاب از ليست--", users.Items[0].ToString());
			users.SelectedIndex = users.FindStringExact("Ali");
			Key(Keys.Enter);
			// The focused control is a part inside the picker, hence .Parent. Space then sets the
			// picker to today.
			Assert.Equal("1402/03/01", ((FENLEREN.Infra.UI.Controls.DateTimePicker)Focused(form).Parent).Value);
			Key(Keys.Space, ' ');
			Key(Keys.Enter);
			// Typing a code into lookup U and pressing Enter fills U and its UCode and UTitle
			// columns.
			Type("admin");
			Key(Keys.Enter);

			DataRow r = Shown.Rows[0];
			string today = FENLEREN.Infra.Common.Utils.DateHelper.ToShortDateString(DateTime.Today);
			Assert.Equal("s|15|1|2|admin|" + today + "|Ali", string.Join("|", r["S"], r["N"], r["C"], r["K"], r["F"], r["D"], r["UTitle"]));
			Assert.Equal("admin", r["UCode"]);
			Assert.Contains("C0=1", changing);
			Assert.Contains("K0=2", changing);
			Assert.Contains("N=15", changed);
			Assert.Contains("U=" + r["U"], changed);

			// Copying column U, index 6, into the new row carries all three lookup fields: value,
			// code and title.
			Button("lblNew");
			grid.CurrentCell = new DataGridCell(1, 6);
			Button("lblCopyColumn");
			Button("lblFirst");
			Assert.Equal(r["U"] + "|admin|Ali", string.Join("|", Shown.Rows[1]["U"], Shown.Rows[1]["UCode"], Shown.Rows[1]["UTitle"]));
		}

		[Fact]
		public void CellsOfAListItemWithoutValuesEdit()
		{
			List<GridItem> items = new List<GridItem> { new GridItem { S = "a", K = "1", D = "1402/03/01" }, new GridItem() };
			DataGridComboBoxColumn k = Column("K", new DataGridComboBoxColumn("Text", "Value"));
			k.Items.Add("one", "1");
			k.Items.Add("two", "2");
			// Built by hand because the source is a List<GridItem>, not a DataTable; the style
			// maps to the list type's Name.
			grid = new DataGrid { Dock = DockStyle.Fill };
			form.Controls.Add(grid);
			DataGridTableStyle style = new DataGridTableStyle { MappingName = items.GetType().Name };
			style.GridColumnStyles.AddRange(new DataGridColumnStyle[] { Column("S", new TextColumn()), k, Column("D", new DataGridDateTimePickerColumn()) });
			grid.TableStyles.Add(style);
			grid.DataSource = items;
			form.Show();
			grid.Focus();
			Application.DoEvents();

			// Down moves to the second item, whose properties are all null. "b" goes into S; "t"
			// in combo K picks "two"; Space sets D to today; Up moves off the row.
			Key(Keys.Down);
			Type("b");
			Key(Keys.Enter);
			Type("t");
			Key(Keys.Enter);
			Key(Keys.Space, ' ');
			Key(Keys.Up);
			string today = FENLEREN.Infra.Common.Utils.DateHelper.ToShortDateString(DateTime.Today);
			Assert.Equal("b|2|" + today, string.Join("|", items[1].S, items[1].K, items[1].D));
		}

		[Fact]
		public void ComboCellTakesTheItemPickedInItsOpenList()
		{
			DataGridComboBoxColumn k = Column("K", new DataGridComboBoxColumn("Text", "Value"));
			k.Items.Add("one", "1");
			k.Items.Add("two", "2");
			Open(Table("T", "S,K", new object[] { "s", "1" }), Column("S", new TextColumn()), k);
			List<string> changing = new List<string>();
			grid.ColumnValueChanging += (s, e) => changing.Add(e.ColName + e.RowNo + "=" + e.Value);

			ClickCell(0, 1);
			// Alt+Down opens and closes the list; Down in between moves to "two". The commit on
			// leaving the cell raises exactly one changing event.
			Key(Keys.Alt | Keys.Down);	// the list opens
			Key(Keys.Down);
			Key(Keys.Alt | Keys.Down);	// and closes
			ClickCell(0, 0);
			Assert.Equal("2", Shown.Rows[0]["K"]);
			Assert.Equal(new[] { "K0=2" }, changing);
		}

		[Fact]
		public void ComboCellTakesTextTypedAfterAltDownOrF2()
		{
			DataGridComboBoxColumn[] combos = { Column("K", new DataGridComboBoxColumn("Text", "Value")), Column("L", new DataGridComboBoxColumn("Text", "Value")) };
			foreach (DataGridComboBoxColumn c in combos)
			{
				c.Items.Add("one", "1");
				c.Items.Add("two", "2");
				c.Items.Add("tone", "3");
			}
			Open(Table("T", "S,K,L", new object[] { "s", "1", "1" }), Column("S", new TextColumn()), combos[0], combos[1]);

			// In K the caret lands before "one", so "t" makes "tone". In L, F2 puts it after
			// "one", three backspaces clear it, and "tone" is typed. Both resolve to item value
			// "3".
			ClickCell(0, 1);
			Key(Keys.Alt | Keys.Down);	// the list opens
			Key(Keys.Alt | Keys.Down);	// and closes, the caret before "one"
			Type("t");
			ClickCell(0, 2);
			Key(Keys.F2);	// the caret after "one"
			for (int i = 0; i < 3; i++) Key(Keys.Back, '\b');
			Type("tone");
			ClickCell(0, 0);
			Assert.Equal("3|3", Shown.Rows[0]["K"] + "|" + Shown.Rows[0]["L"]);
		}

		[Fact]
		public void GridMadeReadOnlyBeforeItsStylesShowsNoEditor()
		{
			DataGridComboBoxColumn k = Column("K", new DataGridComboBoxColumn("Text", "Value"));
			k.Items.Add("one", "1");
			// Set before Open, which reuses this grid, so ReadOnly is already on when the table
			// style is added.
			grid = new DataGrid { Dock = DockStyle.Fill, ReadOnly = true };	// as a designer sets it, before the table styles
			Open(Table("T", "S,C,K,D,U", new object[] { "s", "0", "1", "1402/03/01", null }), Column("S", new TextColumn()), Column("C", new DataGridCheckBoxColumn()),
				k, Column("D", new DataGridDateTimePickerColumn()),
				Column("U", new DataGridLookupColumn(new GridUsers(null), "name", "firstname", "id", new ColumnDescriptorCollection()) { SelfSupport = true }));
			for (int col = 0; col < 5; col++)
			{
				// Clicking each of the five columns must leave no editor visible; only the grid's
				// toolbar labels may show.
				ClickCell(0, col);
				foreach (Control c in grid.Controls)
					Assert.False(c.Visible && !(c is System.Windows.Forms.Label), col + ": " + c.GetType().Name);
			}
		}

		[Fact]
		public void CellsKeepTheirEditWhileTheGridScrolls()
		{
			DataTable users = new GridUsers(null).GetAll();
			object admin = users.Select("name = 'admin'")[0]["id"], blocked = users.Select("name = 'blocked'")[0]["id"];
			DataTable t = Table("T", "S,C,D");
			// U takes the type of the users' id column so its values compare equal to the lookup's
			// ids.
			t.Columns.Add("U", admin.GetType());
			for (int i = 0; i < 20; i++)
				t.Rows.Add("s" + i, "0", "1402/03/01", i == 4 ? admin : blocked);
			t.AcceptChanges();
			Open(t, Column("S", new TextColumn()), Column("C", new DataGridCheckBoxColumn()), Column("D", new DataGridDateTimePickerColumn()),
				Column("U", new DataGridLookupColumn(new GridUsers(null), "name", "firstname", "id", new ColumnDescriptorCollection()) { SelfSupport = true }));

			// Each pass edits row 4 (text appended, check box or date toggled, the lookup only
			// focused), scrolls away and back, then commits by clicking row 5. Row 4 is the only
			// row with the admin id, so its UCode must read "admin".
			for (int col = 3; col >= 0; col--)	// the lookup first, while the rows below are not painted yet
			{
				ClickCell(4, col);
				if (col == 0) { Key(Keys.End); Type("x"); }
				if (col == 1 || col == 2) Key(Keys.Space, ' ');
				Wheel(1);	// down, where rows not painted yet come into view, and back
				Wheel(-1);
				ClickCell(5, col);
			}
			string today = FENLEREN.Infra.Common.Utils.DateHelper.ToShortDateString(DateTime.Today);
			DataRow r = Shown.Rows[4];
			Assert.Equal("s4x|1|" + today + "|" + admin + "|admin", string.Join("|", r["S"], r["C"], r["D"], r["U"], r["UCode"]));
		}

		[Fact]
		public void DisplayColumnsShowRowNumbersButtonsLinksProgressAndPictures()
		{
			DataTable t = Table("T", "P,I", new object[] { "25", null }, new object[] { "75.5", null }, new object[] { null, null });
			t.Columns.Remove("I");
			t.Columns.Add("I", typeof(byte[]));
			t.Rows[0]["I"] = OleImage(Color.Blue);
			t.Rows[1]["I"] = new byte[] { 1, 2, 3 };
			DataGridProgressColumn p = Column("P", new DataGridProgressColumn { ProgressColor = Color.Red });
			Open(t, new DataGridAutoNumColumn(), p, Column("I", new DataGridPictureColumn()), new DataGridButtonColumn("BTN", "Go"), new DataGridLinkLabelColumn("LNK", "Open"));
			List<string> clicks = new List<string>();
			grid.ButtonColumnClick += (s, e) => clicks.Add("button");
			grid.LinkLabelColumnClick += (s, e) => clicks.Add("link");
			ClickCell(1, 3);
			ClickCell(0, 4);
			Assert.Equal(new[] { "button", "link" }, clicks);

			Bitmap bmp = Snapshot();
			Assert.Equal(new[] { "1", "2", "3" }, Shown.Select().Select(r => r["AutoNumCol"].ToString()));
			// Red fill should grow with the value: 75.5 is about three times 25, so more than
			// twice as many red pixels. The null row draws none.
			int quarter = Count(bmp, grid.GetCellBounds(0, 1), Color.Red), threeQuarters = Count(bmp, grid.GetCellBounds(1, 1), Color.Red);
			Assert.True(quarter > 0 && threeQuarters > 2 * quarter);
			Assert.Equal(0, Count(bmp, grid.GetCellBounds(2, 1), Color.Red));
			// The 6×6 image gives 36 blue pixels; at least that many must be drawn in the cell.
			Assert.True(Count(bmp, grid.GetCellBounds(0, 2), Color.Blue) >= 36);
		}

		static byte[] OleImage(Color colour)
		{
			// Saves a 6×6 PNG of one colour after a 78-byte header. Only the first two header
			// bytes are set; the rest stay zero.
			Bitmap b = new Bitmap(6, 6);
			using (Graphics g = Graphics.FromImage(b)) g.Clear(colour);
			MemoryStream png = new MemoryStream();
			b.Save(png, System.Drawing.Imaging.ImageFormat.Png);
			byte[] data = new byte[78 + png.Length];
			data[0] = 0x15;
			data[1] = 0x1C;
			png.ToArray().CopyTo(data, 78);
			return data;
		}
	}

	/// <summary>
	/// GridTests.cs does not import System.Linq, so these supply the Cast and Select calls its
	/// assertions use.
	/// </summary>
	static class GridRows
	{
		public static IEnumerable<DataRow> Cast(this DataRowCollection rows) { foreach (DataRow r in rows) yield return r; }
		public static IEnumerable<string> Select(this DataRow[] rows, Func<DataRow, string> f) { foreach (DataRow r in rows) yield return f(r); }
	}
}
