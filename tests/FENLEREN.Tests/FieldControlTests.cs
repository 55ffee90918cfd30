/*
 * Puts the FENLEREN field controls on right-to-left forms and drives them with typed keys, Tab,
 * Enter, clipboard paste and clicks. Each test then checks the text, the value through IControl,
 * focus and the error provider text. Stack and ErrorOf are public, and DateControlTests reuses
 * both. TypeAndLeave is the common TextBox pattern: type into the inner txtBox, Tab to a second
 * box, run the check, then empty the text. Later tests cover the prompt label and asterisk, the
 * long-text editor, the value contract across control kinds, locking and layout flags.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FENLEREN.Infra.UI.Controls;
using Xunit;
using CheckBox = FENLEREN.Infra.UI.Controls.CheckBox;
using GroupBox = FENLEREN.Infra.UI.Controls.GroupBox;
using Label = System.Windows.Forms.Label;
using Module = FENLEREN.Infra.UI.Controls.Module;
using RadioButton = FENLEREN.Infra.UI.Controls.RadioButton;
using TextBox = FENLEREN.Infra.UI.Controls.TextBox;

namespace FENLEREN.Tests
{
	/// <summary>The field controls of 001 on real forms, typed into and clicked as a user does.</summary>
	public class FieldControlTests
	{
		/// <summary>A right-to-left form holding the controls one under the other.</summary>
		public static Form Stack(params Control[] controls)
		{
			Form f = Ui.Form(controls);
			f.RightToLeft = RightToLeft.Yes;
			return f;
		}

		/// <summary>The error text the control's own error provider shows for it ("" when none).</summary>
		public static string ErrorOf(Control c)
		{
			// Walks up the base types, since the provider field may be declared on a base class.
			// Only non-public instance fields are searched, the first ErrorProvider-typed field is
			// used, and a null field counts as no error.
			for (Type t = c.GetType(); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
					if (f.FieldType == typeof(ErrorProvider))
					{
						var p = (ErrorProvider)f.GetValue(c);
						return p == null ? "" : p.GetError(c);
					}
			return "";
		}

		static Control Inner(TextBox t)
		{
			return Ui.Get<Control>(t, "txtBox");
		}

		/// <summary>Types into the first box, then leaves it with Tab; `then` runs once it has left.</summary>
		static void TypeAndLeave(TextBox t, string typed, Action then)
		{
			var next = new TextBox();
			// The last step empties the text before the form closes and validates its fields
			// again.
			Ui.Run(Stack(t, next), (Action)(() => { t.Focus(); Ui.Type(Inner(t), typed); }), "{TAB}", then, (Action)(() => t.Text = ""));
		}

		[Theory]
		[InlineData(ExType.Int, "12a", "12")]
		[InlineData(ExType.Number, "1.2.", "1.2")]
		[InlineData(ExType.Time, "12:3:", "12:3")]
		[InlineData(ExType.Date, "1402/3/1/", "1402/3/1")]
		public void TypingFilterRefusesKeysOutsideTheDataTypeWithTheErrorIcon(ExType type, string typed, string kept)
		{
			// Each case ends with a key its type refuses: a letter for Int, a second point, a
			// second colon, a fourth slash. The text keeps what came before and the error shows;
			// the next accepted digit clears it.
			var t = new TextBox { DataType = type };
			Ui.Run(Stack(t),
				() => { t.Focus(); Ui.Type(Inner(t), typed); },
				() => { Assert.Equal(kept, t.Text); Assert.Equal("error", ErrorOf(t)); Ui.Type(Inner(t), "5"); },
				() => { Assert.Equal(kept + "5", t.Text); Assert.Equal("", ErrorOf(t)); });
		}

		[Theory]
		[InlineData("930", "09:30")]
		[InlineData("123", "12:03")]
		[InlineData("9", "09:00")]
		[InlineData("9:5", "09:05")]
		[InlineData("۹۳۰", "09:30")]
		public void TimeIsCleanedUpOnLeaving(string typed, string shown)
		{
			// The cases show 930 read as 09:30 but 123 as 12:03, a lone 9 given :00, 9:5 padded on
			// both sides, and Persian digits treated as Latin ones; each passes Validated once and
			// lets focus go.
			var t = new TextBox { DataType = ExType.Time };
			int validated = 0;
			t.Validated += delegate { validated++; };
			TypeAndLeave(t, typed, () =>
			{
				Assert.Equal(shown, t.Text);
				Assert.Equal("", ErrorOf(t));
				Assert.Equal(1, validated);
				Assert.False(t.ContainsFocus);
			});
		}

		[Theory]
		[InlineData("14020301", "1402/03/01")]
		[InlineData("1402315", "1402/03/15")]
		[InlineData("140231", "1402/03/01")]
		[InlineData("021203", "1402/12/03")]
		public void SolarDateIsCleanedUpThroughDateHelper(string typed, string shown)
		{
			// An 8-digit entry gets its slashes, 1402315 is read with a one-digit month, 140231
			// with one-digit month and day, and the two-digit year 02 becomes 1402.
			var t = new TextBox { DataType = ExType.Date };
			TypeAndLeave(t, typed, () => { Assert.Equal(shown, t.Text); Assert.Equal("", ErrorOf(t)); });
		}

		[Theory]
		[InlineData(ExType.Time, "1275", "مقدار عددي دقيقه نبايد بيش از 59 باشد")]
		[InlineData(ExType.Time, "3000", "مقدار عددي ساعت نبايد بيش از 24 باشد")]
		[InlineData(ExType.Time, "123:4", "error")]
		[InlineData(ExType.Time, ":30", "error")]
		[InlineData(ExType.Date, "14020731", "ورودي نا معتبر است")]
		public void AnImpossibleTimeOrDateGetsItsErrorAndKeepsFocus(ExType type, string typed, string error)
		{
			// 1275 carries 75 minutes and 3000 carries 30 hours, each getting its own message; a
			// three-digit or missing hour gets the generic one; day 31 of month 7 gets the date
			// message. In every case Validated is not raised and focus stays.
			var t = new TextBox { DataType = type };
			int validated = 0;
			t.Validated += delegate { validated++; };
			TypeAndLeave(t, typed, () =>
			{
				Assert.Equal(error, ErrorOf(t));
				Assert.True(t.ContainsFocus);
				Assert.Equal(0, validated);
			});
		}

		[Theory]
		[InlineData(ExType.Time, "ab:cd")]
		[InlineData(ExType.Time, "abc")]
		[InlineData(ExType.Date, "1402a15")]
		public void PastedLettersInATimeOrDateGetTheErrorOnLeaving(ExType type, string pasted)
		{
			// Paste with ^v puts in letters the typing filter would stop, so they stay in the text
			// and the error comes only with Tab; the text is emptied afterwards.
			var t = new TextBox { DataType = type };
			Ui.Run(Stack(t, new TextBox()), (Action)(() => { t.Focus(); Clipboard.SetText(pasted); }), "^v", "{TAB}",
				(Action)(() => { Assert.Equal(pasted, t.Text); Assert.NotEqual("", ErrorOf(t)); t.Text = ""; }));
		}

		[Fact]
		public void MoneyIsFormattedWithDataFormatOnLeavingAndOnSetValue()
		{
			var t = new TextBox { DataType = ExType.Money };
			// Without DataFormat, money shows grouped with no decimals, and GetValue returns that
			// formatted text; the custom format gives two decimals, so 1234.5 shows as 1,234.50.
			var custom = new TextBox { DataFormat = "#,##0.00", DataType = ExType.Money };
			TypeAndLeave(t, "1234567", () =>
			{
				Assert.Equal("1,234,567", t.Text);
				Assert.Equal("1,234,567", ((IControl)t).GetValue());
				((IControl)custom).SetValue(1234.5);
				Assert.Equal("1,234.50", custom.Text);
			});
		}

		[Theory]
		[InlineData("۱۲۳۴۵۶۷", "1,234,567")]
		[InlineData("..5", "..5")]
		public void MoneyInPersianDigitsIsFormattedAndTextThatIsNoNumberIsKept(string typed, string shown)
		{
			// Persian digits are read as a number and grouped; ..5 does not parse, so it stays as
			// typed.
			var t = new TextBox { DataType = ExType.Money };
			TypeAndLeave(t, typed, () => Assert.Equal(shown, t.Text));
		}

		[Fact]
		public void MoneyZeroIsKeptApartFromEmpty()
		{
			// Zero stays 0 rather than turning empty, both typed and set as 0m, while DBNull still
			// reads back as DBNull.
			var t = new TextBox { DataType = ExType.Money };
			var set = new TextBox { DataType = ExType.Money };
			TypeAndLeave(t, "0", () =>
			{
				Assert.Equal("0", t.Text);
				Assert.Equal("0", ((IControl)t).GetValue());
				((IControl)set).SetValue(0m);
				Assert.Equal("0", set.Text);
				((IControl)set).SetValue(DBNull.Value);
				Assert.Equal(DBNull.Value, ((IControl)set).GetValue());
			});
		}

		[Fact]
		public void UCaseUppercasesAssignedTextAndTheValue()
		{
			// UCase uppercases text assigned through Text and the value from GetValue, yet a typed
			// lowercase d stays lowercase in Text.
			var t = new TextBox { UCase = true, Text = "abc" };
			Ui.Run(Stack(t),
				() => { Assert.Equal("ABC", t.Text); t.Focus(); t.SelectionStart = 3; Ui.Type(Inner(t), "d"); },
				() => { Assert.Equal("ABCd", t.Text); Assert.Equal("ABCD", ((IControl)t).GetValue()); });
		}

		[Fact]
		public void ShiftSpaceAppendsAHalfSpace()
		{
			// Shift+Space puts U+200C, the zero-width non-joiner, between b and c.
			var t = new TextBox();
			Ui.Run(Stack(t),
				(Action)(() => { t.Focus(); Ui.Type(Inner(t), "ab"); }), "+ ",
				(Action)(() => Ui.Type(Inner(t), "c")),
				(Action)(() => Assert.Equal("ab\u200cc", t.Text)));
		}

		[Fact]
		public void EnterMovesToTheNextField()
		{
			TextBox first = new TextBox(), second = new TextBox();
			Ui.Run(Stack(first, second),
				(Action)(() => first.Focus()), "{ENTER}", (Action)(() => Assert.True(second.ContainsFocus)));
		}

		[Fact]
		public void MoreButtonOpensTheLongTextEditorAndWritesBackWhatIsAccepted()
		{
			// The editor is looked up as the only open TextBoxExForm and is titled with the
			// prompt. Accept writes back " more " typed ahead of hello with the outer spaces gone;
			// Reject after typing x leaves the field as it was.
			var t = new TextBox { Width = 200, MoreButton = true, Text = "hello" };
			t.PromptProvider.Prompt = "شرح";
			Control more = Ui.Get<Control>(Ui.Get<Control>(t, "btnMore"), "picButtonStyle");
			Func<TextBoxExForm> editor = () => Application.OpenForms.OfType<TextBoxExForm>().Single();
			Func<string, Control> part = name => Ui.Get<Control>(editor(), name);
			Ui.Run(Stack(t),
				() => Ui.Click(more, new Point(5, 5)),
				() => { Assert.Equal("شرح", editor().Text); Assert.Equal("hello", part("txtBoxEx").Text); Ui.Type(Inner((TextBox)part("txtBoxEx")), " more "); },
				() => Ui.Click(part("buttAccept"), new Point(5, 5)),
				() => { Assert.Empty(Application.OpenForms.OfType<TextBoxExForm>()); Assert.Equal("more hello", t.Text); Ui.Click(more, new Point(5, 5)); },
				() => Ui.Type(Inner((TextBox)part("txtBoxEx")), "x"),
				() => Ui.Click(part("buttReject"), new Point(5, 5)),
				() =>
				{
					Assert.Empty(Application.OpenForms.OfType<TextBoxExForm>());
					Assert.Equal("more hello", t.Text);
					((IControl)t).EditLock = true;
					Assert.False(Ui.Get<Control>(t, "btnMore").Enabled);
				});
		}

		[Fact]
		public void MoreButtonKeepsTheControlWidthWithTheTextBoxInside()
		{
			// Turning MoreButton on must not widen the control: the inner box still ends at 200
			// and follows a resize to 300.
			var t = new TextBox { Width = 200 };
			Ui.Run(Stack(t), () =>
			{
				t.MoreButton = true;
				Assert.Equal(200, t.Width);
				Assert.Equal(200, Inner(t).Right);
				t.Width = 300;
				Assert.Equal(300, Inner(t).Right);
			});
		}

		[Fact]
		public void PromptAndRedAsteriskStandBesideARequiredField()
		{
			// The prompt label sits 10 pixels right of the field and 3 below its top, and the red
			// asterisk starts at the field's right edge. Both follow the field when it moves, and
			// clearing Required removes the asterisk; both labels are found among the form's own
			// controls.
			var t = new TextBox();
			t.PromptProvider.Prompt = "نام";
			t.Required = true;
			Form f = Stack(t);
			Func<string, Label> label = text => f.Controls.OfType<Label>().SingleOrDefault(l => l.Text == text);
			Ui.Run(f, () =>
			{
				Assert.Equal("نام", t.FarsiName);
				Assert.Equal(new Point(t.Right + 10, t.Top + 3), label("نام").Location);
				Assert.Equal(Color.Red, label("*").ForeColor);
				t.Left = 200;
				Assert.Equal(t.Right + 10, label("نام").Left);
				Assert.Equal(t.Right, label("*").Left);
				t.Required = false;
				Assert.Null(label("*"));
			});
		}

		[Fact]
		public void PromptAndAsteriskComeOffAFieldWithNoParentAndAProviderWithNoControlIsDisposed()
		{
			// Prompt and asterisk are set and removed before the field has a parent, and the run
			// checks no label reaches the form. The last lines check that a provider made in a
			// container, and one disposed with no control, do not throw.
			var t = new TextBox();
			t.PromptProvider.Prompt = "نام";
			t.Required = true;
			t.PromptProvider.Prompt = "";
			t.Required = false;
			Ui.Run(Stack(t), () => Assert.Empty(t.Parent.Controls.OfType<Label>()));
			using (var container = new System.ComponentModel.Container())
				new PromptProvider(container);
			new PromptProvider().Dispose();
		}

		[Theory]
		[InlineData("TextBox", "abc", "abc", "d")]
		[InlineData("CheckBox", true, true, true)]
		[InlineData("Label", 12, "12", "d")]
		[InlineData("LinkLabel", "x", "x", "d")]
		[InlineData("GroupBox", "F", "F", "M")]
		[InlineData("MaskedEditBox", "abc", "abc", "d")]
		[InlineData("ComboBox", 2, 2, 1)]
		[InlineData("ListBox", 2, 2, 1)]
		public void FieldControlsKeepTheValueContract(string kind, object value, object expected, object defaultValue)
		{
			// The control type is found by name in the IControl assembly and DefaultValue set by
			// reflection, so one theory covers all eight kinds.
			var c = (Control)Activator.CreateInstance(typeof(IControl).Assembly.GetType("FENLEREN.Infra.UI.Controls." + kind));
			c.GetType().GetProperty("DefaultValue").SetValue(c, defaultValue, null);
			// The group's value comes from its radio buttons, so it gets M and F, the second moved
			// down off the first.
			if (c is GroupBox)
				c.Controls.AddRange(new Control[] { new RadioButton { Value = "M" }, new RadioButton { Value = "F", Top = 30 } });
			var combo = c as FENLEREN.Infra.UI.Controls.ComboBox;
			var list = c as FENLEREN.Infra.UI.Controls.ListBox;
			// Gives the combo and list box a DBNull entry next to 1 and 2, the values the cases
			// set and reset to.
			foreach (object[] item in new[] { new object[] { "--", DBNull.Value }, new object[] { "one", 1 }, new object[] { "two", 2 } })
				if (combo != null)
					combo.Items.Add((string)item[0], item[1]);
				else if (list != null)
					list.Items.Add((string)item[0], item[1]);
			var field = (IControl)c;
			Ui.Run(Stack(c), () =>
			{
				field.SetValue(value);
				Assert.Equal(expected, field.GetValue());
				field.SetValue(DBNull.Value);
				// Among these kinds a CheckBox alone reads back false after DBNull; a Label
				// returns its value as text, 12 giving "12".
				Assert.Equal(c is CheckBox ? (object)false : DBNull.Value, field.GetValue());
				field.Reset();
				Assert.Equal(defaultValue, field.GetValue());
				field.EditLock = true;
				Assert.True(field.EditLock);
				field.SetError("خطا");
				Assert.Equal("خطا", ErrorOf(c));
				field.ClearError();
				Assert.Equal("", ErrorOf(c));
			});
		}

		[Fact]
		public void DesignerWritesAMaskedEditBoxSetOffItsOwnDefaults()
		{
			// Both properties are set away from their defaults, so the designer is expected to
			// serialize them.
			var box = new MaskedEditBox { Resetable = false, Language = KeyboardLanguages.English };
			var properties = System.ComponentModel.TypeDescriptor.GetProperties(box);
			Assert.True(properties["Resetable"].ShouldSerializeValue(box));
			Assert.True(properties["Language"].ShouldSerializeValue(box));
		}

		[Fact]
		public void RichTextBoxValueIsItsRtf()
		{
			var source = new FENLEREN.Infra.UI.Controls.RichTextBox { Text = "Salam" };
			// The source's GetValue is its RTF, so copying it carries the text across; TrimEnd
			// allows for a trailing line break after loading. Reset puts in d, and EditLock turns
			// on ReadOnly.
			var target = new FENLEREN.Infra.UI.Controls.RichTextBox { DefaultValue = "d" };
			Ui.Run(Stack(source, target), () =>
			{
				((IControl)target).SetValue(((IControl)source).GetValue());
				Assert.Equal("Salam", target.Text.TrimEnd());
				((IControl)target).SetValue(DBNull.Value);
				Assert.Equal(DBNull.Value, ((IControl)target).GetValue());
				((IControl)target).Reset();
				Assert.Equal("d", target.Text);
				((IControl)target).EditLock = true;
				Assert.True(target.ReadOnly);
			});
		}

		[Fact]
		public void LockedCheckBoxAndRadioButtonsIgnoreClicks()
		{
			var check = new CheckBox();
			var group = new GroupBox { Height = 70 };
			var female = new RadioButton { Value = "F", Top = 35 };
			group.Controls.AddRange(new Control[] { new RadioButton { Value = "M", Top = 15 }, female });
			Ui.Run(Stack(check, group),
				() =>
				{
					((IControl)group).SetValue("M");
					((IControl)check).EditLock = true;
					((IControl)group).EditLock = true;
					// Clicks while locked change nothing, yet SetValue still works on a locked
					// check box; once unlocked, one click unchecks it and selects F.
					Ui.Click(check, new Point(5, 5));
					Ui.Click(female, new Point(5, 5));
				},
				() =>
				{
					Assert.False(check.Checked);
					Assert.Equal("M", ((IControl)group).GetValue());
					((IControl)check).SetValue(true);
					Assert.True(check.Checked);
					((IControl)check).EditLock = false;
					((IControl)group).EditLock = false;
					Ui.Click(check, new Point(5, 5));
					Ui.Click(female, new Point(5, 5));
				},
				() => { Assert.False(check.Checked); Assert.Equal("F", ((IControl)group).GetValue()); });
		}

		[Fact]
		public void TabControlMirroredAsksForTheMirroredLayout()
		{
			var tab = new FENLEREN.Infra.UI.Controls.TabControl();
			tab.TabPages.Add("الف");
			int changes = 0;
			// 0x400000 is the Win32 WS_EX_LAYOUTRTL mirrored-layout style, read from the protected
			// CreateParams.
			Func<int> exStyle = () => ((CreateParams)typeof(Control).GetProperty("CreateParams", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tab, null)).ExStyle & 0x400000;
			Ui.Run(Stack(tab), () =>
			{
				tab.RightToLeftChanged += delegate { changes++; };
				tab.Mirrored = true;
				// Setting the same value twice raises RightToLeftChanged only once, which the next
				// assert counts.
				tab.Mirrored = true;
				Assert.Equal(1, changes);
				Assert.Equal(0x400000, exStyle());
				tab.Mirrored = false;
				Assert.Equal(0, exStyle());
			});
		}

		[Fact]
		public void DropDownButtonRaisesClick()
		{
			// The click lands on the inner picButtonStyle, and the button must raise it as its own
			// Click.
			var button = new DropDownButton { Style = DropDownButton.ButtonStyle.More };
			int clicks = 0;
			button.Click += delegate { clicks++; };
			Ui.Run(Stack(button),
				() => Ui.Click(Ui.Get<Control>(button, "picButtonStyle"), new Point(5, 5)),
				() => Assert.Equal(1, clicks));
		}

		[Theory]
		[InlineData(RightToLeft.Yes, ErrorIconAlignment.MiddleLeft)]
		[InlineData(RightToLeft.No, ErrorIconAlignment.MiddleRight)]
		public void ModuleErrorIconSitsWhereTheTextEnds(RightToLeft direction, ErrorIconAlignment side)
		{
			var c = new System.Windows.Forms.TextBox { RightToLeft = direction };
			ErrorProvider provider = null;
			// Before the control is on a shown form, no provider is created and the reference
			// stays null. Once it is, a provider appears with the icon on the side where the text
			// ends, left for right-to-left, and clearing sets the reference back to null.
			Module.SetErrorProviderMessage(c, ref provider, "خطا");
			Assert.Null(provider);
			Ui.Run(Stack(c), () =>
			{
				Module.SetErrorProviderMessage(c, ref provider, "خطا");
				Assert.Equal("خطا", provider.GetError(c));
				Assert.Equal(side, provider.GetIconAlignment(c));
				Module.ClearErrorProviderMessage(c, ref provider);
				Assert.Null(provider);
			});
		}
	}
}
