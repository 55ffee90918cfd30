using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FENLEREN.Data;
using FENLEREN.Infra.Tiers;
using FENLEREN.Infra.Tiers.Interfaces;
using FENLEREN.Infra.UI.Controls;
using FENLEREN.Infra.UI.Controls.Enumeration;
using FENLEREN.Security.Common;
using DateTimePicker = FENLEREN.Infra.UI.Controls.DateTimePicker;
using TextBox = FENLEREN.Infra.UI.Controls.TextBox;
using Grid = FENLEREN.Infra.UI.Controls.Grid;

namespace FENLEREN.Example
{
	/// <summary>Logs in through the login form, then opens the example form over the security database.</summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			if (new SecurityClient().Login())
				Application.Run(new ExampleForm());
		}
	}

	/// <summary>
	/// The library's controls on one form: a record bar over the users table driving three fields, a
	/// text box of each data type, a user lookup, a Shamsi date and a data grid of several column styles.
	/// Add puts a control under the last one.
	/// </summary>
	public class ExampleForm : Form
	{
		private int _top = 50;

		public ExampleForm()
		{
			Text = "FENLEREN";
			RightToLeft = RightToLeft.Yes;
			Font = new Font("Tahoma", 8.25F);
			ClientSize = new Size(500, 640);

			var navigator = new UltraNavigator { Location = new Point(10, 10), Width = 469 };
			Controls.Add(navigator);
			TextBox name = Add(new TextBox { DataMember = "name", PromptProvider = { Prompt = "نام کاربري" } });
			TextBox firstName = Add(new TextBox { DataMember = "firstname", PromptProvider = { Prompt = "نام" } });
			TextBox lastName = Add(new TextBox { DataMember = "lastname", PromptProvider = { Prompt = "نام خانوادگي" } });
			DataTable users = new QueryBFL().ExecuteDataTable(new Query("SELECT id, name, firstname, lastname FROM users ORDER BY id"));
			new TableBindManager(users, navigator, name, firstName, lastName);

			Add(new TextBox { DataType = ExType.Int, PromptProvider = { Prompt = "عدد صحيح" } });
			Add(new TextBox { DataType = ExType.Number, PromptProvider = { Prompt = "عدد" } });
			Add(new TextBox { DataType = ExType.Money, PromptProvider = { Prompt = "مبلغ" } });
			Add(new TextBox { DataType = ExType.Date, PromptProvider = { Prompt = "تاريخ (متن)" } });
			Add(new TextBox { DataType = ExType.Time, PromptProvider = { Prompt = "ساعت" } });

			var user = new LookupCombo { CodeMember = "name", TextMember = "firstname", ValueMember = "id", PromptProvider = { Prompt = "کاربر" } };
			user.Query = new Query("SELECT id, name, firstname, lastname FROM users");
			user.Columns.Add(new ColumnDescriptor("name", "نام کاربري", 90, HorizontalAlignment.Right, SearchOperator.Left));
			user.Columns.Add(new ColumnDescriptor("lastname", "نام خانوادگي", 100, HorizontalAlignment.Right, SearchOperator.Center));
			Add(user);
			Add(new DateTimePicker { PromptProvider = { Prompt = "تاريخ" } });

			DataTableBase lines = new DataTableBase("Lines");
			foreach (string c in new[] { "Title", "Done", "Kind", "Date", "Progress" })
				lines.Columns.Add(c);
			lines.Rows.Add("اول", "1", "2", "1402/03/01", "40");
			Grid.DataGrid grid = new Grid.DataGrid { Width = 460, Height = 160, Relation = new LinesFacade(lines) };
			Grid.DataGridComboBoxColumn kind = new Grid.DataGridComboBoxColumn("Text", "Value") { MappingName = "Kind", HeaderText = "نوع" };
			kind.Items.Add("عادي", "1");
			kind.Items.Add("فوري", "2");
			DataGridTableStyle style = new DataGridTableStyle { MappingName = "Lines" };
			style.GridColumnStyles.AddRange(new DataGridColumnStyle[] { new Grid.DataGridAutoNumColumn { HeaderText = "#" },
				new Grid.DataGridTextBoxColumn { MappingName = "Title", HeaderText = "عنوان" },
				new Grid.DataGridCheckBoxColumn { MappingName = "Done", HeaderText = "انجام" }, kind,
				new Grid.DataGridDateTimePickerColumn { MappingName = "Date", HeaderText = "تاريخ" },
				new Grid.DataGridProgressColumn { MappingName = "Progress", HeaderText = "پيشرفت" } });
			grid.TableStyles.Add(style);
			grid.DataSource = lines;
			Add(grid);
		}

		/// <summary>Places the control under the previous one; its prompt shows at its right.</summary>
		protected T Add<T>(T control) where T : Control
		{
			control.Location = new Point(20, _top);
			_top += control.Height + 12;
			Controls.Add(control);
			return control;
		}
	}

	/// <summary>
	/// The host's facade over the grid's rows; the grid asks it which table type keys its new rows
	/// (none: the database would assign them).
	/// </summary>
	public class LinesFacade : IBusinessFacadeLayerBase
	{
		private readonly DataTableBase _lines;

		public LinesFacade(DataTableBase lines) { _lines = lines; }
		public DataTableBase GetAll() { return _lines; }
		public DataTableBase GetByCriteria(Criteria criteria) { throw new NotSupportedException(); }
		public DataTableBase Data { get { return _lines; } }
		public void Insert(FreeDataRow row, ref Identity identity) { throw new NotSupportedException(); }
		public Type DataTableType { get { return typeof(DataTableBase); } }
	}

	/// <summary>
	/// The host's binding manager (the library leaves it to the program): a cursor over a DataTable's
	/// rows that shows the current row in the bound fields, unlocks them while editing, writes them
	/// back on save, and refreshes the record bar after each change of state.
	/// </summary>
	public class TableBindManager : IDataBindManager
	{
		private readonly DataTable _table;
		private readonly IDataNavigator _bar;
		private readonly IControl[] _fields;
		private EditModeStyle _mode;
		private int _pos;

		public TableBindManager(DataTable table, IDataNavigator bar, params IControl[] fields)
		{
			_table = table;
			_bar = bar;
			_fields = fields;
			bar.BindingManager = this;
			Go(0, EditModeStyle.BrowseMode);
		}

		private DataView View { get { return _table.DefaultView; } }
		public EditModeStyle EditMode { get { return _mode; } }
		public bool BOF { get { return RecCount == 0; } }
		public bool EOF { get { return RecCount == 0; } }
		public int CurrentPos { get { return _pos; } }
		public int RecCount { get { return View.Count; } }
		public bool IsFirst() { return _pos <= 0; }
		public bool IsLast() { return _pos >= RecCount - 1; }
		public void MoveFirst() { Go(0, EditModeStyle.BrowseMode); }
		public void MovePrevious() { Go(_pos - 1, EditModeStyle.BrowseMode); }
		public void MoveNext() { Go(_pos + 1, EditModeStyle.BrowseMode); }
		public void MoveLast() { Go(RecCount - 1, EditModeStyle.BrowseMode); }
		public void Move(int position) { Go(position - 1, EditModeStyle.BrowseMode); }
		public void AddNew() { _table.Rows.Add(_table.NewRow()); Go(RecCount - 1, EditModeStyle.AddMode); }
		public void Edit() { Go(_pos, EditModeStyle.EditMode); }
		public void Delete() { View[_pos].Delete(); _table.AcceptChanges(); Go(_pos, EditModeStyle.BrowseMode); }
		public void RejectChanges() { _table.RejectChanges(); Go(_pos, EditModeStyle.BrowseMode); }

		public void SaveChanges()
		{
			foreach (IControl field in _fields)
				View[_pos][field.DataMember] = field.GetValue();
			_table.AcceptChanges();
			Go(_pos, EditModeStyle.BrowseMode);
		}

		private void Go(int position, EditModeStyle mode)
		{
			_pos = Math.Max(Math.Min(position, RecCount - 1), RecCount == 0 ? -1 : 0);
			_mode = mode;
			foreach (IControl field in _fields)
			{
				field.SetValue(_pos < 0 ? DBNull.Value : View[_pos][field.DataMember]);
				field.EditLock = mode == EditModeStyle.BrowseMode;
			}
			_bar.ManageButtons();
		}
	}
}
