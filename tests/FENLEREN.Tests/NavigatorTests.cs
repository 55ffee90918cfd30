/*
 * Drives the record bars (DataEditor, DataNavigator, GridEditor with DialogEditor, CommonBar,
 * UltraNavigator) on real modal forms through Ui.Run, where each step runs on the form's message
 * loop one timer tick at a time. Most tests bind a TableBindManager to a bar and then click
 * buttons or type keys. They record a snapshot string per step, mostly Shown plus mode, position
 * or a cell value, and compare the whole list at the end, so a failure points at the click that
 * went wrong. The constructor logs admin in before every test and Dispose abandons the session, so
 * permission and session-expiry checks start from a known user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FENLEREN.Data;
using FENLEREN.Infra.Common.Utils;
using FENLEREN.Infra.Contexts;
using FENLEREN.Infra.Tiers;
using FENLEREN.Infra.UI.Controls;
using Npgsql;
using Xunit;
using Label = System.Windows.Forms.Label;

namespace FENLEREN.Tests
{
	/// <summary>The record bars on a form, driving the host's binding manager over rows read from PostgreSQL, admin logged in.</summary>
	public class NavigatorTests : IDisposable
	{
		public NavigatorTests()
		{
			// xUnit builds a new instance per test, so every test starts logged in as admin. The
			// permission test relies on admin holding UsersEdit but not UsersDelete.
			Assert.True(Database.Login());
		}

		public void Dispose()
		{
			// Session.Current throws SessionExpiredException when no session is open, as after a
			// refused re-login, and that case is ignored here.
			try { Session.Current.Abandon(); }
			catch (SessionExpiredException) { }
		}

		static DataTable Rows()
		{
			// Gives five rows with one integer column n holding 1 to 5, so the cast to int later
			// works and a fresh manager starts on n=1.
			return new QueryBFL().ExecuteDataTable(new Query("SELECT n FROM generate_series(1, 5) n"));
		}

		/// <summary>The bar's visible buttons (a disabled one marked -), by name.</summary>
		static string Shown(Control bar)
		{
			// Substring(3) drops the btn prefix, and the sort makes the string independent of
			// control order. For example, a browsing DataEditor gives AddNew Delete Edit, and a
			// disabled First shows as First-.
			return string.Join(" ", bar.Controls.OfType<Button>().Where(b => b.Visible).Select(b => b.Name.Substring(3) + (b.Enabled ? "" : "-")).OrderBy(n => n));
		}

		[Fact]
		public void DataEditorDrivesTheManagerAndShowsTheButtonsForTheMode()
		{
			var editor = new DataEditor();
			DataTable table = Rows();
			TableBindManager m = null;
			var seen = new List<string>();
			// m is assigned inside the first step, so note may only be called from steps. For the
			// newly added row, Current["n"] is DBNull and prints empty.
			Action<string> note = what => seen.Add(what + ": " + Shown(editor) + " " + m.EditMode + " " + table.Rows.Count + " at " + m.Current["n"]);
			Ui.Run(Ui.Form(editor), (Action)(() => { m = new TableBindManager(table, editor); note("start"); }),
				(Action)(() => { Ui.Click(editor, "btnAddNew"); note("new"); }),
				(Action)(() => { Ui.Click(editor, "btnCancel"); note("cancel"); }),
				(Action)(() => { Ui.Click(editor, "btnEdit"); m.Current["n"] = 9; note("edit"); }),
				(Action)(() => { Ui.Click(editor, "btnOk"); note("ok"); }),
				(Action)(() => { Ui.Click(editor, "btnDelete"); note("delete"); }));
			// Cancel removes the added row and leaves the position on the last row (n=5). Edit
			// sets that row to 9 and Ok keeps it. Delete then moves to the previous row (n=4).
			// Rows.Count stays 5 because the deleted row is only marked Deleted.
			Assert.Equal(new[] { "start: AddNew Delete Edit BrowseMode 5 at 1", "new: Cancel Ok AddMode 6 at ", "cancel: AddNew Delete Edit BrowseMode 5 at 5",
				"edit: Cancel Ok EditMode 5 at 9", "ok: AddNew Delete Edit BrowseMode 5 at 9", "delete: AddNew Delete Edit BrowseMode 5 at 4" }, seen);
			// Rows in Deleted state are skipped, so the row holding 9 is excluded and 1 to 4
			// remain.
			Assert.Equal(new[] { 1, 2, 3, 4 }, table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).Select(r => (int)r["n"]));
		}

		/// <summary>
		/// With afterFails, the AfterButtonClick handler throws on Ok after Save has run. A saved
		/// count of 0 shows the insert and the handler share one transaction that is rolled back.
		/// </summary>
		[Theory]
		[InlineData(false, 1)]
		[InlineData(true, 0)]
		public void OkSavesInOneTransactionThatAFailingHandlerRollsBack(bool afterFails, long saved)
		{
			var editor = new DataEditor();
			// A single name column. The row added by AddNew is Rows[0], which Save reads for the
			// insert.
			var table = new DataTable();
			table.Columns.Add("name");
			editor.AfterButtonClick += (s, e) => { if (afterFails && e.Button.Name == "btnOk") throw new InvalidOperationException(); };
			Ui.Run(Ui.Form(editor), (Action)(() =>
			{
				var m = new TableBindManager(table, editor);
				m.Save = t => Database.Execute("INSERT INTO users(name, password) VALUES (@name, md5('x'))", new NpgsqlParameter("name", t.Rows[0]["name"]));
				Ui.Click(editor, "btnAddNew");
				m.Current["name"] = "saved-in-scope";
				if (afterFails)
					Assert.Throws<InvalidOperationException>(() => Ui.Click(editor, "btnOk"));
				else
					Ui.Click(editor, "btnOk");
			}));
			// count(*) is a bigint and arrives as long, hence the long parameter. The user is
			// deleted before asserting, so a failed assertion leaves no row behind.
			var count = new QueryBFL().ExecuteDataTable(new Query("SELECT count(*) FROM users WHERE name = 'saved-in-scope'"));
			Database.Execute("DELETE FROM users WHERE name = 'saved-in-scope'");
			Assert.Equal(saved, count.Rows[0][0]);
		}

		/// <summary>admin is granted UsersEdit and refused UsersDelete; permissions are read on the first ManageButtons.</summary>
		[Fact]
		public void PermissionsHideAndDenyActions()
		{
			// Delete needs UsersDelete, which admin lacks, so its button is hidden from the start
			// and only AddNew and Edit are shown.
			var editor = new DataEditor { AddPermissionName = "UsersEdit", DeletePermissionName = "UsersDelete" };
			TableBindManager m = null;
			string shown = null;
			var messages = Ui.Run(Ui.Form(editor), (Action)(() =>
				{
					m = new TableBindManager(Rows(), editor);
					shown = Shown(editor);
					// Pointing the update permission at the refused name makes the Edit click show
					// one refusal message and leaves the manager browsing.
					editor.UpdatePermissionName = "UsersDelete";
					Ui.Click(editor, "btnEdit");
					Assert.Equal(EditModeStyle.BrowseMode, m.EditMode);
				}),
				(Action)(() =>
				{
					// With SelfSecuritySupport off, the same click enters EditMode and produces no
					// second message.
					editor.SelfSecuritySupport = false;
					Ui.Click(editor, "btnEdit");
					Assert.Equal(EditModeStyle.EditMode, m.EditMode);
				}));
			Assert.Equal("AddNew Edit", shown);
			Assert.Equal(new[] { "شما مجوز ويرايش اطلاعات را نداريد" }, messages);
		}

		/// <summary>
		/// With secret, the re-login succeeds and AddNew goes through, leaving only the
		/// session-ended message. With null, the login form is closed unanswered, the click is
		/// refused with a second message, and the manager stays browsing.
		/// </summary>
		[Theory]
		[InlineData("secret", EditModeStyle.AddMode, 1)]
		[InlineData(null, EditModeStyle.BrowseMode, 2)]
		public void EndedSessionAsksForLoginAndChecksAgain(string password, EditModeStyle mode, int messageCount)
		{
			var editor = new DataEditor();
			TableBindManager m = null;
			var messages = Ui.Run(Ui.Form(editor), (Action)(() =>
				{
					m = new TableBindManager(Rows(), editor);
					// Ending the session after binding makes the next click find no session, show
					// a message and open the LoginForm modally, which the next step fills in.
					Session.Current.Abandon();
					Ui.Click(editor, "btnAddNew");
				}),
				(Action)(() =>
				{
					// Single fails the step if no LoginForm, or more than one, is open.
					Form login = Application.OpenForms.Cast<Form>().Single(f => f.Name == "LoginForm");
					if (password == null)
					{
						login.Close();
						return;
					}
					login.Controls.Find("txtUserName", true)[0].Text = "admin";
					login.Controls.Find("txtPassword", true)[0].Text = password;
					((Button)login.Controls.Find("btnLogin", true)[0]).PerformClick();
				}));
			Assert.Equal(mode, m.EditMode);
			Assert.Equal(messageCount, messages.Count);
			Assert.StartsWith("ارتباط شما با سرور", messages[0]);
		}

		[Fact]
		public void DataNavigatorMovesByButtonsTypedNumberAndShortcuts()
		{
			// ShowRandomAccess shows the txtPosition box used for typing a record number;
			// lblRecCount shows the total of 5.
			var navigator = new DataNavigator { ShowRandomAccess = true, Width = 300 };
			var position = Ui.Get<System.Windows.Forms.TextBox>(navigator, "txtPosition");
			TableBindManager m = null;
			var seen = new List<string>();
			Action<string> note = what => seen.Add(what + ": " + position.Text + "/" + Ui.Get<Label>(navigator, "lblRecCount").Text + " " + Shown(navigator));
			// The position box is focused with its text selected so typing replaces it. The x
			// typed before 3 does not remain, Enter moves to record 3, and Ctrl+L, P, F and N move
			// to last, previous, first and next.
			Ui.Run(Ui.Form(navigator), (Action)(() => { m = new TableBindManager(Rows(), navigator); note("start"); }),
				(Action)(() => { Ui.Click(navigator, "btnLast"); Ui.Click(navigator, "btnPrevious"); note("last, previous"); }),
				(Action)(() => { Ui.Click(navigator, "btnFirst"); Ui.Click(navigator, "btnNext"); note("first, next"); }),
				(Action)(() => { position.Focus(); position.SelectAll(); }), "x3{ENTER}", (Action)(() => note("typed 3")),
				"^l", (Action)(() => note("ctrl+l")), "^p", (Action)(() => note("ctrl+p")),
				"^f", (Action)(() => note("ctrl+f")), "^n", (Action)(() => note("ctrl+n")),
				(Action)(() => { m.Edit(); note("editing"); }));
			// At the ends, the buttons leading further are disabled (First and Previous at 1, Last
			// and Next at 5). While editing, all four are disabled.
			Assert.Equal(new[] { "start: 1/5 First- Last Next Previous-", "last, previous: 4/5 First Last Next Previous", "first, next: 2/5 First Last Next Previous",
				"typed 3: 3/5 First Last Next Previous", "ctrl+l: 5/5 First Last- Next- Previous", "ctrl+p: 4/5 First Last Next Previous",
				"ctrl+f: 1/5 First- Last Next Previous-", "ctrl+n: 2/5 First Last Next Previous", "editing: 2/5 First- Last- Next- Previous-" }, seen);
		}

		[Fact]
		public void NavigatorSetToItsLanguageAgainKeepsItsLayout()
		{
			var navigator = new DataNavigator();
			var first = Ui.Get<Button>(navigator, "btnFirst");
			var of = Ui.Get<Label>(navigator, "lblOf");
			var seen = new List<string>();
			// Records btnFirst's left edge and image index and lblOf's left edge. Persian gives
			// 263, image 0 and 43; English gives 2, image 2 and 46.
			Action note = () => seen.Add(first.Left + " " + first.ImageIndex + " " + of.Left);
			Ui.Run(Ui.Form(navigator), (Action)(() =>
			{
				navigator.UIType = UILanguageType.Persian;
				note();
				navigator.UIType = UILanguageType.English;
				// Setting English a second time must leave the English layout untouched; the
				// second snapshot shows it was not mirrored again.
				navigator.UIType = UILanguageType.English;
				note();
			}));
			Assert.Equal(new[] { "263 0 43", "2 2 46" }, seen);
		}

		[Fact]
		public void GridAndDialogEditorsSaveRejectAndEdit()
		{
			var grid = new GridEditor();
			var dialog = new DialogEditor();
			DataTable table = Rows();
			TableBindManager m = null;
			int saves = 0;
			var seen = new List<string>();
			Action<string> note = what => seen.Add(what + ": " + Shown(grid) + " " + table.Rows[0]["n"]);
			Ui.Run(Ui.Form(grid, dialog), (Action)(() =>
				{
					// Browsing one row at a time and editing all rows. Save only counts calls, so
					// saves tells how many times Ok committed.
					m = new TableBindManager(table, grid) { Browse = EditModeStyle.EachRow, Editing = EditModeStyle.AllRows, Save = t => saves++ };
					// Making the dialog the grid's extended navigator hands it the same manager,
					// which the final Assert.Same checks.
					grid.ExtendedNavigator = dialog;
					m.Go(0, EditModeStyle.EachRow);
					note("start");
				}),
				(Action)(() => { Ui.Click(grid, "btnEdit"); table.Rows[0]["n"] = 7; note("edit"); }),
				(Action)(() => { Ui.Click(grid, "btnCancel"); note("cancel"); }),
				(Action)(() => { Ui.Click(grid, "btnEdit"); table.Rows[0]["n"] = 8; Ui.Click(grid, "btnOk"); note("ok"); }),
				(Action)(() => { table.Rows[0]["n"] = 9; Ui.Click(dialog, "btnCancel"); note("dialog cancel"); }),
				(Action)(() => { table.Rows[0]["n"] = 6; Ui.Click(dialog, "btnOk"); note("dialog ok"); }));
			// Grid Cancel brings n back from 7 to 1, and grid Ok keeps 8 as the first save. Dialog
			// Cancel restores 8 from 9, and dialog Ok keeps 6 as the second save.
			Assert.Equal(new[] { "start: Edit 1", "edit: Cancel Ok 7", "cancel: Edit 1", "ok: Edit 8", "dialog cancel: Edit 8", "dialog ok: Edit 6" }, seen);
			Assert.Equal(2, saves);
			Assert.Same(m, dialog.BindingManager);
		}

		[Fact]
		public void CommonBarRaisesItsButtonsAndExitClosesUnlessCancelled()
		{
			var bar = new CommonBar();
			var clicks = new List<string>();
			bool cancelExit = true, closed = false, hidden = false;
			// Exit is cancelled while cancelExit is true. AfterButtonClick still fires for the
			// cancelled click with e.Cancel set, which the btnExit cancelled entry records.
			bar.BeforeButtonClick += (s, e) => e.Cancel = e.Button.Name == "btnExit" && cancelExit;
			bar.AfterButtonClick += (s, e) => clicks.Add(e.Button.Name + (e.Cancel ? " cancelled" : ""));
			Form form = Ui.Form(bar);
			form.FormClosed += delegate { closed = true; };
			Ui.Run(form, (Action)(() =>
				{
					var m = new TableBindManager(Rows(), bar);
					// Editing hides the bar, which is read into hidden. RejectChanges ends the
					// edit before the buttons are clicked.
					m.Edit();
					hidden = !bar.Visible;
					m.RejectChanges();
					foreach (string b in new[] { "btnPrint", "btnRefresh", "btnSearch", "btnExit" })
						Ui.Click(bar, b);
					Assert.False(closed);
					// Once exit is allowed, the next step's click closes the form and sets closed.
					cancelExit = false;
				}),
				(Action)(() => Ui.Click(bar, "btnExit")),
				(Action)(() => Assert.True(closed)));
			Assert.True(hidden);
			Assert.Equal(new[] { "btnPrint", "btnRefresh", "btnSearch", "btnExit cancelled", "btnExit" }, clicks);
		}

		[Fact]
		public void UltraNavigatorSharesOneManagerBetweenEditorAndNavigator()
		{
			// The inner DataEditor and DataNavigator are read from private fields by name. The
			// manager is bound to the UltraNavigator, and both inner bars receive it.
			var ultra = new UltraNavigator { Width = 469 };
			var editor = Ui.Get<DataEditor>(ultra, "dataEditor");
			var navigator = Ui.Get<DataNavigator>(ultra, "dataNavigator");
			var clicks = new List<string>();
			// Clicks on the inner bars are raised from ultra itself; a ? would mark any other
			// sender.
			ultra.AfterButtonClick += (s, e) => clicks.Add(e.Button.Name + (s == ultra ? "" : "?"));
			var seen = new List<string>();
			Ui.Run(Ui.Form(ultra), (Action)(() =>
				{
					var m = new TableBindManager(Rows(), ultra);
					Ui.Click(navigator, "btnNext");
					Ui.Click(editor, "btnAddNew");
					seen.Add(Shown(editor) + " | " + Shown(navigator));
					Ui.Click(editor, "btnCancel");
					seen.Add(Shown(editor) + " | " + Shown(navigator));
					Assert.Same(m, editor.BindingManager);
					Assert.Same(m, navigator.BindingManager);
				}));
			// While adding, the navigator disables all moves. After Cancel the added row is gone
			// and the position is the last row, so Last and Next are disabled.
			Assert.Equal(new[] { "Cancel Ok | First- Last- Next- Previous-", "AddNew Delete Edit | First Last- Next- Previous" }, seen);
			Assert.Equal(new[] { "btnNext", "btnAddNew", "btnCancel" }, clicks);
		}

		[Fact]
		public void EnglishBarsRelabelAndMirror()
		{
			var ultra = new UltraNavigator { Width = 469 };
			var grid = new GridEditor();
			var editor = Ui.Get<DataEditor>(ultra, "dataEditor");
			var navigator = Ui.Get<DataNavigator>(ultra, "dataNavigator");
			string persian = null, english = null;
			Func<string> layout = () => Ui.Get<Label>(navigator, "lblOf").Text + " " + ultra.RightToLeft + " editor at " + editor.Left + ", navigator at " + navigator.Left;
			Ui.Run(Ui.Form(ultra, grid), (Action)(() =>
			{
				new TableBindManager(Rows(), ultra);
				persian = layout();
				ultra.UIType = UILanguageType.English;
				grid.UIType = UILanguageType.English;
				// Button texts are read in control order, the editor's first and then the grid's.
				english = string.Join(" ", editor.Controls.OfType<Button>().Concat(grid.Controls.OfType<Button>()).Select(b => b.Text)) + " " + layout();
			}));
			// In Persian the bar is right-to-left, with the editor at 260 and the navigator at 0.
			// In English the labels change and the two swap sides.
			Assert.Equal("از Yes editor at 260, navigator at 0", persian);
			Assert.Equal("Edit New Ok Cancel Delete Cancel Ok Edit of No editor at 0, navigator at 246", english);
		}
	}
}
