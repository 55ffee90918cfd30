/*
 * Exercises the list controls filled through TableFacade, and the section selector that writes
 * through one. The first two tests bind to literal VALUES queries, so they need no stored rows.
 * The combo and list box test checks item texts, how SelectedValue is matched and a reload
 * narrowed by Criteria. The status changer test picks from its button's menu while a BeforeChange
 * handler can refuse the pick. The selector test ticks grid rows and reads back what reached
 * userpermission.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FENLEREN.Data;
using FENLEREN.Infra.Tiers;
using FENLEREN.Infra.UI.Controls;
using Xunit;

namespace FENLEREN.Tests
{
	/// <summary>The list controls filled from a facade over PostgreSQL, and the section selector writing through one.</summary>
	public class DataControlTests
	{
		/// <summary>
		/// Three permission names as one-column rows; the ticked grid rows 1 and 3 depend on this
		/// order, with row 0 being the filter row.
		/// </summary>
		const string Permissions = "SELECT * FROM (VALUES ('open'), ('held'), ('closed')) v(permissionname)";
		/// <summary>
		/// id/title pairs that BindTo takes as value and display members; ids 1 to 3 are what the
		/// SelectedValue asserts compare against.
		/// </summary>
		const string Statuses = "SELECT * FROM (VALUES (1, 'open'), (2, 'held'), (3, 'closed')) v(id, title)";

		[Fact]
		public void ComboAndListBoxFillFromAFacadeWithTheNullEntry()
		{
			var combo = new FENLEREN.Infra.UI.Controls.ComboBox();
			// With ShowNull off the list box gets no null entry, so its expected items start at
			// open while the combo's start with the null caption.
			var list = new FENLEREN.Infra.UI.Controls.ListBox { ShowNull = false };
			string shown = null;
			Ui.Run(Ui.Form(combo, list), (Action)(() =>
			{
				combo.BindTo(new TableFacade("statuses", Statuses), "id", "title");
				list.BindTo(new TableFacade("statuses", Statuses), "id", "title");
				shown = string.Join(",", combo.Items.Cast<object>()) + "|" + string.Join(",", list.Items.Cast<object>());
				combo.SelectedValue = "2";	// matched by its text
				list.SelectedValue = 3;		// matched by Equals
				Assert.Equal("held", combo.Text);
				Assert.Equal("closed", list.Text);
				// Narrowing to id 3 reloads the combo, leaving the null entry and the one matching
				// row, so the values read DBNull then 3.
				combo.Criteria = Criteria.EqualCriteria("id", 3);
				Assert.Equal(new object[] { DBNull.Value, 3 }, combo.Items.Cast<FENLEREN.Infra.UI.Controls.ComboBox.ComboItem>().Select(i => i.Value));
				combo.ShowNull = false;
				// The reload keeps the id 3 criteria but drops the null entry, and the assert
				// after the run expects SelectedValue to be the int 3.
				combo.RefreshData();
			}));
			Assert.Equal("--انتخاب از ليست--,open,held,closed|open,held,closed", shown);
			Assert.Equal(3, combo.SelectedValue);
		}

		[Fact]
		public void StatusChangerMenuFromAFacadeCanBeVetoed()
		{
			var status = new StatusChanger { DisplayMode = StatusChanger.DisplayType.EditMode };
			status.BindTo(new TableFacade("statuses", Statuses), "id", "title");
			// The string "2" selects held; the last assert expects SelectedValue back as the
			// string "3", not an int.
			status.SelectedValue = "2";
			bool veto = true;
			int after = 0;
			// ChangeStatus false refuses the pick, so while veto is true the button keeps showing
			// held.
			status.BeforeChange += (s, e) => e.ChangeStatus = !veto;
			status.AfterChange += (s, e) => after++;
			var button = Ui.Get<Button>(status, "uiButton");
			var menu = Ui.Get<ContextMenuStrip>(status, "ctMenu");
			string items = null;
			Ui.Run(Ui.Form(status), (Action)button.PerformClick,
				(Action)(() =>
				{
					// A checked item gets a trailing *, so only held is marked; index 0 is the
					// unknown entry, which makes index 3 closed.
					items = string.Join(",", menu.Items.Cast<ToolStripMenuItem>().Select(i => i.Text + (i.Checked ? "*" : "")));
					menu.Items[3].PerformClick();
					Assert.Equal("held", button.Text);
					// Clearing veto lets the second pick of closed through; AfterChange counting 1
					// shows the refused pick raised none.
					veto = false;
				}),
				(Action)button.PerformClick, (Action)(() => menu.Items[3].PerformClick()));
			Assert.Equal("--نامشخص--,open,held*,closed", items);
			Assert.Equal("closed", button.Text);
			Assert.Equal("3", status.SelectedValue);
			Assert.Equal(1, after);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void SectionSelectorInsertsOneRecordPerTickedRow(bool listService)
		{
			Database.Seed();
			// Seed runs once per process, so without this delete the rows the first theory case
			// inserted would still be there for the second.
			Database.Execute("DELETE FROM userpermission WHERE userid IN (SELECT id FROM users WHERE name = 'blocked')");
			long blocked = (long)new QueryBFL().ExecuteDataTable(new Query("SELECT id FROM users WHERE name = 'blocked'")).Rows[0][0];
			// The theory cases fill the list either from a raw Query or from ListService, leaving
			// the other null; Service takes the inserts on userid and permissionname.
			var selector = new SectionGridSelectorLookup
			{
				Query = listService ? null : new Query(Permissions),
				ListService = listService ? new TableFacade("permissions", Permissions) : null,
				Service = new TableFacade("userpermission", "SELECT * FROM userpermission", "userid", "permissionname"),
				CodeMember = "userid",
				CodeValue = blocked.ToString(),
				ValueMember = "permissionname",
				ColumnCollection = new ColumnDescriptorCollection(),
			};
			selector.ColumnCollection.Add(new ColumnDescriptor("permissionname", "Permission", 100, HorizontalAlignment.Left, 0));
			var grid = Ui.Get<DataGridView>(selector, "lookupdataGrid");
			Ui.Run(selector, (Action)(() =>
				{
					foreach (int row in new[] { 1, 3 })	// under the filter row: open, closed
						Ui.Click(grid, grid.GetCellDisplayRectangle(0, row, false).Location + new System.Drawing.Size(8, 8));
				}),
				(Action)(() => Ui.Click(selector, "btnOk")));
			Assert.Equal(DialogResult.OK, selector.DialogResult);
			// Sorting the names makes the check independent of insert order.
			var granted = new QueryBFL().ExecuteDataTable(new Query("SELECT userid, permissionname FROM userpermission") { Criteria = Criteria.EqualCriteria("userid", blocked) });
			Assert.Equal(new[] { "closed", "open" }, granted.Rows.Cast<DataRow>().Select(r => (string)r[1]).OrderBy(n => n));
		}
	}
}
