/*
 * Runs LookupCombo and its F9 pop-up LookupView on a form over an inline four-row PostgreSQL
 * query. The data comes either straight through a Query or through a TableFacade. Combo builds
 * each combo with a code column searched by equality and a title column searched by the operator
 * given. Ui.Run shows the form, runs the steps (actions and key strings) in order, and returns the
 * texts of the message boxes shown. Tests then check the combo's value, code and text, the rows
 * the pop-up found, language-dependent texts and layout, and error display.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FENLEREN.Data;
using FENLEREN.Infra.Common.Utils;
using FENLEREN.Infra.UI.Controls;
using FENLEREN.Infra.UI.Controls.Enumeration;
using Xunit;
using TextBox = System.Windows.Forms.TextBox;

namespace FENLEREN.Tests
{
	/// <summary>LookupCombo and its pop-up LookupView on a form, over PostgreSQL (Query + QueryBFL, or a facade).</summary>
	public class LookupTests
	{
		/// <summary>
		/// Four rows: ids 1 to 4, codes a1 to d4. Titles alpha, beta and alphabet share substrings,
		/// and the fourth holds * and brackets, so each search operator finds a different count.
		/// </summary>
		const string Items = "SELECT * FROM (VALUES (1, 'a1', 'alpha'), (2, 'b2', 'beta'), (3, 'c3', 'alphabet'), (4, 'd4', 'a*b [c]')) v(id, code, title)";
		const string Unknown = "كد وارد شده در ليست موجود نمي باشد ";

		/// <summary>
		/// Both paths read the same query, so the theory below checks the two data routes against
		/// identical rows.
		/// </summary>
		static LookupCombo Combo(bool service = false, SearchOperator titleSearch = SearchOperator.Center)
		{
			var lc = new LookupCombo { CodeMember = "code", TextMember = "title", ValueMember = "id" };
			if (service)
				lc.Service = new TableFacade("items", Items);
			else
				lc.Query = new Query(Items);
			lc.Columns.Add(new ColumnDescriptor("code", "Code", 60, HorizontalAlignment.Left, SearchOperator.Equal));
			lc.Columns.Add(new ColumnDescriptor("title", "Title", 100, HorizontalAlignment.Left, titleSearch));
			return lc;
		}

		static TextBox Code(LookupCombo lc) { return Ui.Get<TextBox>(lc, "txtCode"); }
		/// <summary>
		/// SingleOrDefault gives null when no pop-up is open, which the tests use to check it
		/// closed.
		/// </summary>
		static LookupView View { get { return Application.OpenForms.OfType<LookupView>().SingleOrDefault(); } }
		static DataGrid Grid { get { return Ui.Get<DataGrid>(View, "lookupdataGrid"); } }

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TypedCodeIsResolvedThroughServiceOrQuery(bool service)
		{
			LookupCombo lc = Combo(service);
			var next = new TextBox();
			int changed = 0;
			lc.Changed += delegate { changed++; };
			// Typing "b2" and Enter resolves to id 2 and title beta, moves focus to the next box,
			// raises Changed once and shows no message.
			var messages = Ui.Run(Ui.Form(lc, next), (Action)(() => Code(lc).Focus()), "b2{ENTER}",
				(Action)(() => Assert.True(next.Focused)));
			Assert.Empty(messages);
			Assert.Equal("beta", lc.TextValue);
			Assert.Equal(2, lc.Value);
			Assert.Equal(1, changed);
		}

		[Fact]
		public void UnknownCodeWarnsOnceAndEscRestoresTheLastCode()
		{
			LookupCombo lc = Combo();
			var next = new TextBox();
			// "a1" resolves first. "a1z" then warns once and keeps the focus, and Esc restores the
			// last good code and its title.
			var messages = Ui.Run(Ui.Form(lc, next), (Action)(() => Code(lc).Focus()), "a1{ENTER}",
				(Action)(() => Code(lc).Focus()), "{END}z{ENTER}",
				(Action)(() => Assert.False(next.Focused)),
				(Action)(() => Code(lc).Focus()), "{ESC}");	// (under Xvfb focus comes back to no window after a message box)
			Assert.Equal(new[] { Unknown }, messages);
			Assert.Equal("a1", Code(lc).Text);
			Assert.Equal("alpha", Ui.Get<TextBox>(lc, "txtText").Text);
			Assert.Equal(1, lc.Value);
		}

		[Fact]
		public void ValueSetFromCodeShowsCodeAndText()
		{
			LookupCombo lc = Combo();
			string shown = null;
			Ui.Run(Ui.Form(lc), (Action)(() =>
			{
				((IControl)lc).SetValue(3);
				shown = lc.CodeValue + " " + lc.TextValue;
				lc.Value = DBNull.Value;
			}));
			Assert.Equal("c3 alphabet", shown);
			Assert.Equal("", lc.CodeValue);
			Assert.Equal(lc.NullDisplayText, lc.TextValue);
		}

		/// <summary>F9 opens the list, the title column is chosen and searched with its operator, the first row is picked.</summary>
		[Theory]
		[InlineData(SearchOperator.Equal, "beta", 1, "ok", 2)]
		[InlineData(SearchOperator.Center, "lph", 2, "enter", 1)]
		[InlineData(SearchOperator.Left, "be", 1, "double-click", 2)]
		[InlineData(SearchOperator.Right, "bet", 1, "ok", 3)]
		public void PopupSearchesTheChosenColumnAndPicksARow(SearchOperator op, string text, int rows, string pick, int value)
		{
			LookupCombo lc = Combo(false, op);
			int found = -1;
			Ui.Run(Ui.Form(lc), (Action)(() => Code(lc).Focus()), "{F9}",
				(Action)(() => Ui.Get<System.Windows.Forms.ComboBox>(View, "cmbSearch").SelectedIndex = 1), text + "{ENTER}",
				(Action)(() =>
				{
					found = ((DataView)Grid.DataSource).Count;
					if (pick == "ok")
						Ui.Click(View, "buttAccept");
					else if (pick == "enter")
						Grid.Focus();
					else
						Ui.Click(Grid, Grid.GetCellBounds(0, 1).Location + new System.Drawing.Size(5, 5), true);
				}),
				pick == "enter" ? "{ENTER}" : "",
				(Action)(() => Assert.Null(View)));
			Assert.Equal(rows, found);
			Assert.Equal(value, lc.Value);
			// The picked row's title is also stored on the title descriptor's Value.
			Assert.Equal(lc.Columns[1].Value, lc.TextValue);
		}

		[Fact]
		public void PopupSearchTakesAsteriskAndBracketAsPlainText()
		{
			LookupCombo lc = Combo();
			int found = -1;
			Ui.Run(Ui.Form(lc), (Action)(() => Code(lc).Focus()), "{F9}",
				(Action)(() => Ui.Get<System.Windows.Forms.ComboBox>(View, "cmbSearch").SelectedIndex = 1),
				(Action)(() => Ui.Type(Ui.Get<TextBox>(View, "txtSearch"), "a*b [")), "{ENTER}",
				(Action)(() =>
				{
					found = ((DataView)Grid.DataSource).Count;
					Ui.Click(View, "buttAccept");
				}));
			Assert.Equal(1, found);
			Assert.Equal(4, lc.Value);
		}

		[Fact]
		public void EnterOrOkWithNoRowFoundPicksNothing()
		{
			LookupCombo lc = Combo();
			// After "a1" resolves, "zz" finds no rows. Enter on the empty grid and OK both close
			// the pop-up without changing value 1 or code "a1".
			Ui.Run(Ui.Form(lc), (Action)(() => Code(lc).Focus()), "a1{ENTER}", (Action)(() => Code(lc).Focus()), "{F9}zz{ENTER}",
				(Action)(() => Ui.Press(Grid, Keys.Enter)),	// an empty grid takes no focus under Mono: the key is given to it
				(Action)(() => Ui.Click(View, "buttAccept")),
				(Action)(() => Assert.Null(View)));
			Assert.Equal(1, lc.Value);
			Assert.Equal("a1", lc.CodeValue);
		}

		[Fact]
		public void ValueWithoutSelfSupportShowsTheRawValueAndTakesNull()
		{
			LookupCombo lc = Combo();
			lc.SelfSupport = false;
			string shown = null;
			Ui.Run(Ui.Form(lc), (Action)(() =>
			{
				// Without SelfSupport, the raw value appears as the code without a lookup, and
				// null clears it.
				lc.Value = 7;
				shown = lc.CodeValue;
				lc.Value = null;
			}));
			Assert.Equal("7", shown);
			Assert.Equal("", lc.CodeValue);
		}

		[Fact]
		public void LookupSetToItsLanguageAgainKeepsTheCodeBoxWhereItIs()
		{
			LookupCombo lc = Combo();
			int persian = -1, english = -1;
			Ui.Run(Ui.Form(lc), (Action)(() =>
			{
				// Persian layout puts the code box at x = 150, English at 0. Setting English a
				// second time must not move it again.
				lc.UIType = UILanguageType.Persian;
				persian = Code(lc).Left;
				lc.UIType = UILanguageType.English;
				lc.UIType = UILanguageType.English;
				english = Code(lc).Left;
			}));
			Assert.Equal(150, persian);
			Assert.Equal(0, english);
		}

		[Fact]
		public void EnglishLookupTalksEnglish()
		{
			LookupCombo lc = Combo();
			lc.UIType = UILanguageType.English;
			string buttons = null;
			// The English pop-up shows English button texts and left-to-right layout, and the
			// unknown-code warning and null text are English too.
			var messages = Ui.Run(Ui.Form(lc), (Action)(() => lc.Value = DBNull.Value), (Action)(() => Code(lc).Focus()), "{F9}",
				(Action)(() => buttons = Ui.Get<Button>(View, "buttAccept").Text + " " + Ui.Get<Button>(View, "buttReject").Text + " " + View.RightToLeft),
				"{ESC}", (Action)(() => Code(lc).Focus()), "zz{ENTER}", (Action)(() => Code(lc).Focus()), "{ESC}");
			Assert.Equal("Ok Cancel No", buttons);
			Assert.Equal(new[] { "The enter code is not in list" }, messages);
			Assert.Equal("--- Null Value ----", lc.TextValue);
		}

		[Fact]
		public void LookupSwitchedBackToPersianShowsThePersianEmptyText()
		{
			LookupCombo lc = Combo();
			lc.UIType = UILanguageType.English;
			// Switching back must also switch the empty-value text.
			lc.UIType = UILanguageType.Persian;
			Ui.Run(Ui.Form(lc), (Action)(() => lc.Value = DBNull.Value));
			Assert.Equal("--- اين فيلد مقدار ندارد ---", lc.TextValue);
		}

		[Fact]
		public void ErrorSetAgainAfterClearGoesToALiveProvider()
		{
			LookupCombo lc = Combo();
			bool disposed = false;
			ErrorProvider first = null;
			Ui.Run(Ui.Form(lc), (Action)(() =>
			{
				// After SetError, ClearError and SetError again, the current provider must carry
				// "second" and must not be a first provider that was disposed.
				lc.SetError("first");
				first = Ui.Get<ErrorProvider>(lc, "_errProvider");
				first.Disposed += delegate { disposed = true; };
				lc.ClearError();
				Assert.Equal("", first.GetError(lc));
				lc.SetError("second");
				ErrorProvider now = Ui.Get<ErrorProvider>(lc, "_errProvider");
				Assert.Equal("second", now.GetError(lc));
				Assert.False(disposed && now == first, "SetError reused the disposed provider");
			}));
		}
	}
}
