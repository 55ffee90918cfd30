/*
 * Drives the Shamsi DateTimePicker, its pop-up MonthCalendar and the GregorianDateTimePicker on
 * right-to-left forms from FieldControlTests.Stack. Tests type keys, press Tab, F4, Escape and
 * Space, and click computed points. They reach inner parts named txtDate, txtTime, btnDropdown and
 * monthCalendar. Checks cover Value, the IControl GetValue/SetValue/Reset contract, the error
 * provider text and which control keeps focus. Calendar cells are read by reflection on the
 * control's days array, so the helpers depend on its Year, Month, Day, Left, Top and Width fields.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FENLEREN.Infra.Common.Utils;
using FENLEREN.Infra.UI.Controls;
using Xunit;
using DateTimePicker = FENLEREN.Infra.UI.Controls.DateTimePicker;
using MonthCalendar = FENLEREN.Infra.UI.Controls.MonthCalendar;
using TextBox = FENLEREN.Infra.UI.Controls.TextBox;

namespace FENLEREN.Tests
{
	/// <summary>The Shamsi and Gregorian date controls of 001 on real forms, as a user runs them.</summary>
	public class DateControlTests
	{
		/// <summary>
		/// Shares the form builder and error lookup of FieldControlTests, so both test classes
		/// place and inspect controls the same way.
		/// </summary>
		static Form Stack(params Control[] controls)
		{
			return FieldControlTests.Stack(controls);
		}

		static string ErrorOf(Control c)
		{
			return FieldControlTests.ErrorOf(c);
		}

		static MaskTextBox Box(DateTimePicker d, string name = "txtDate")
		{
			return Ui.Get<MaskTextBox>(d, name);
		}

		/// <summary>The solar date (yyyy/MM/dd) each of the calendar's 42 painted cells shows.</summary>
		static string[] Grid(MonthCalendar mc)
		{
			// days is taken as an untyped Array and each element's fields are read through Part,
			// so a renamed field fails here at run time.
			var days = Ui.Get<Array>(mc, "days");
			// Each cell is written with zero padding, e.g. year 1402, month 3, day 1 gives
			// 1402/03/01, the same form the picker's Value uses.
			return Enumerable.Range(0, 42).Select(i => string.Format("{0:0000}/{1:00}/{2:00}",
				Part(days, i, "Year"), Part(days, i, "Month"), Part(days, i, "Day"))).ToArray();
		}

		static object Part(Array days, int cell, string name)
		{
			object d = days.GetValue(cell);
			// GetField without binding flags finds only public fields, so the cell type must
			// expose these as public fields.
			return d.GetType().GetField(name).GetValue(d);
		}

		/// <summary>Clicks the middle of a day cell, where its number is drawn.</summary>
		static void ClickDay(MonthCalendar mc, string date)
		{
			var days = Ui.Get<Array>(mc, "days");
			// A date not among the 42 cells gives index -1, and GetValue(-1) then throws.
			int i = Array.IndexOf(Grid(mc), date);
			// Aims 20 pixels left of the cell's centre and 3 below its top; e.g. Left 100 and
			// Width 60 give x = 110. The float fields are cast to whole pixels.
			Ui.Click(mc, new Point((int)((float)Part(days, i, "Left") + (float)Part(days, i, "Width") / 2 - 20), (int)(float)Part(days, i, "Top") + 3));
		}

		static DateTimePicker Picker()
		{
			var d = new DateTimePicker();
			((IControl)d).SetValue(new DateTime(2020, 1, 1));
			return d;
		}

		[Fact]
		public void DateTimePickerTakesATypedShamsiDateOnLeaving()
		{
			DateTimePicker d = Picker();
			int changed = 0;
			d.Changed += delegate { changed++; };
			Ui.Run(Stack(d, new TextBox()),
				(Action)(() => { d.Focus(); Ui.Type(Box(d), "4020301"); }), "{TAB}",
				(Action)(() =>
				{
					Assert.False(d.ContainsFocus);
					// Value stays the solar string while IControl.GetValue returns the Gregorian
					// DateTime for the same day.
					Assert.Equal("1402/03/01", d.Value);
					Assert.Equal(new DateTime(2023, 5, 22), ((IControl)d).GetValue());
					Assert.NotEqual(0, changed);
					Assert.Equal("", ErrorOf(d));
				}));
		}

		[Fact]
		public void DateTimePickerFlagsAnInvalidDateAndKeepsFocus()
		{
			DateTimePicker d = Picker();
			Ui.Run(Stack(d, new TextBox()),
				(Action)(() => { d.Focus(); Ui.Type(Box(d), "4020731"); }), "{TAB}",
				(Action)(() =>
				{
					// Month 7 of the solar year has 30 days, so day 31 is refused: the error
					// shows, focus stays, and the box keeps what was typed.
					Assert.Equal("تاریخ وارد شده معتبر نمیباشد", ErrorOf(d));
					Assert.True(d.ContainsFocus);
					Assert.Equal("1402/07/31", Box(d).Text);
					Ui.Press(Box(d), Keys.Escape);
				}),
				(Action)(() => Assert.Equal(d.Value, Box(d).Text)));
		}

		[Fact]
		public void SpaceFillsInToday()
		{
			DateTimePicker d = Picker();
			// Computed with DateHelper, so the expected text follows the day the test runs on.
			string today = DateHelper.ToShortDateString(DateTime.Today);
			Ui.Run(Stack(d),
				() => { d.Focus(); Ui.Type(Box(d), " "); },
				() => { Assert.Equal(today, d.Value); Assert.Equal(today, Box(d).Text); });
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void CalendarPopUpSetsTheClickedDay(bool byF4)
		{
			var d = new DateTimePicker { Value = "1402/03/15" };
			// SingleOrDefault gives null once the pop-up closes, which the last step checks; two
			// open pop-ups would throw.
			Func<DateTimePickerForm> popUp = () => Application.OpenForms.OfType<DateTimePickerForm>().SingleOrDefault();
			Func<MonthCalendar> calendar = () => Ui.Get<MonthCalendar>(popUp(), "monthCalendar");
			Ui.Run(Stack(d),
				() =>
				{
					d.Focus();
					if (byF4)
						Ui.Press(Box(d), Keys.F4);
					else
						Ui.Click(Ui.Get<Control>(Ui.Get<Control>(d, "btnDropdown"), "picButtonStyle"), new Point(5, 5));
				},
				() => Assert.Equal(DateHelper.Parse("1402/03/15"), calendar().Value),
				() => ClickDay(calendar(), "1402/03/10"),
				() => { Assert.Null(popUp()); Assert.Equal("1402/03/10", d.Value); });
		}

		[Fact]
		public void TimePartTakesHoursAndMinutesAndSpaceForNow()
		{
			var d = new DateTimePicker { TimeControlEnable = true, Width = 180 };
			((IControl)d).SetValue(new DateTime(2023, 5, 22, 10, 15, 0));
			// The first step leaves 10:15 unchanged after a lone 9 at the start, while 0830 gives
			// 08:30 on Tab; Space then fills in the current time, and the final Tab checks the
			// minute reached the value.
			MaskTextBox time = Box(d, "txtTime");
			Ui.Run(Stack(d, new TextBox()),
				(Action)(() => { Assert.True(time.Visible); Assert.Equal("10:15", time.Text); time.Focus(); time.SelectionStart = 0; Ui.Type(time, "9"); }),
				(Action)(() => { Assert.Equal("10:15", time.Text); time.SelectionStart = 0; Ui.Type(time, "0830"); }), "{TAB}",
				(Action)(() => { Assert.Equal(new DateTime(2023, 5, 22, 8, 30, 0), ((IControl)d).GetValue()); time.Focus(); time.SelectionStart = 0; Ui.Type(time, " "); }),
				(Action)(() => { Assert.Equal(d.TimeValue, time.Text); Assert.Equal(DateTime.Now.Hour, d.Hour); }), "{TAB}",
				(Action)(() => Assert.Equal(d.Minute, ((DateTime)((IControl)d).GetValue()).Minute)));
		}

		[Fact]
		public void TimeClearedOrPartlyTypedKeepsTheLastTime()
		{
			var d = new DateTimePicker { TimeControlEnable = true, Width = 180 };
			((IControl)d).SetValue(new DateTime(2023, 5, 22, 10, 15, 0));
			MaskTextBox time = Box(d, "txtTime");
			// The form closes with "2_:__" in the time field, which it validates then.
			Ui.Run(Stack(d),
				() => { time.Focus(); time.SelectAll(); Ui.Press(time, Keys.Delete); },
				() => { Assert.Equal("__:__", time.Text); Ui.Type(time, "2"); },
				() => Assert.Equal("2_:__", time.Text));
			// Both a cleared field and a partly typed hour leave the stored time as it was.
			Assert.Equal("10:15", time.Text);
			Assert.Equal(new DateTime(2023, 5, 22, 10, 15, 0), ((IControl)d).GetValue());
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void DateTimePickerValueIsADateTimeOrTheSolarString(bool solar)
		{
			// SolarValue picks the value type: the solar string when true, a DateTime when false.
			// The box shows the same solar text either way.
			var d = new DateTimePicker { SolarValue = solar };
			IControl field = d;
			object date = solar ? (object)"1402/03/01" : new DateTime(2023, 5, 22);
			string today = DateHelper.ToShortDateString(DateTime.Today);
			Ui.Run(Stack(d),
				() =>
				{
					field.SetValue(date);
					Assert.Equal(date, field.GetValue());
					Assert.Equal("1402/03/01", Box(d).Text);
					field.SetValue(DBNull.Value);
					Assert.Equal(DBNull.Value, field.GetValue());
					field.Reset();
					// Reset with no DefaultValue gives today, in the type SolarValue chose.
					Assert.Equal(solar ? (object)today : DateTime.Today, field.GetValue());
					field.SetError("خطا");
					Assert.Equal("خطا", ErrorOf(d));
					field.ClearError();
					Assert.Equal("", ErrorOf(d));
					field.EditLock = true;
					Assert.False(Ui.Get<Control>(d, "btnDropdown").Enabled);
					d.Focus();
					Box(d).SelectionStart = 1;
					// With EditLock on, the dropdown is disabled and a typed 3 leaves the box at
					// today's text, which the final step checks.
					Ui.Type(Box(d), "3");
				},
				() => Assert.Equal(today, Box(d).Text));
		}

		[Fact]
		public void MonthCalendarShowsAShamsiMonthFromSaturdayAndTakesAClickedDay()
		{
			var mc = new MonthCalendar();
			((IControl)mc).SetValue("1402/03/15");
			int changed = 0, clicked = 0;
			mc.Changed += delegate { changed++; };
			mc.DayClicked += delegate { clicked++; };
			Ui.Run(Stack(mc),
				() =>
				{
					mc.Refresh();
					string[] grid = Grid(mc);
					// The month starts in the grid's third cell. Cells 0 and 1 hold days 30 and 31
					// of the month before, and its 31 days fill cells 2 to 32, so cell 33 starts
					// the next month.
					Assert.Equal("1402/02/30", grid[0]);
					Assert.Equal("1402/03/01", grid[2]);
					Assert.Equal("1402/03/31", grid[32]);
					Assert.Equal("1402/04/01", grid[33]);
					ClickDay(mc, "1402/03/01");
				},
				() =>
				{
					// One click raises DayClicked and Changed once each, and GetValue returns the
					// solar string.
					Assert.Equal("1402/03/01", ((IControl)mc).GetValue());
					Assert.Equal(1, clicked);
					Assert.Equal(1, changed);
				});
		}

		[Fact]
		public void MonthCalendarMovesByArrowsMonthMenuYearSpinnerAndToday()
		{
			// Day 31 of month 6 tests clamping: month 7 has 30 days, so Next lands on 30, and
			// Prior keeps 30. Month 12 of 1402 ends on 29, which the year spinner then keeps.
			var mc = new MonthCalendar { Value = DateHelper.Parse("1402/06/31") };
			Func<object> shown = () => ((IControl)mc).GetValue();
			Action<string> click = name =>
			{
				var r = Ui.Get<RectangleF>(mc, name);
				Ui.Click(mc, new Point((int)(r.X + r.Width / 2), (int)(r.Y + r.Height / 2)));
			};
			var year = Ui.Get<NumericUpDown>(mc, "udnYear");
			Ui.Run(Stack(mc),
				() => Ui.Click(Ui.Get<Control>(mc, "btnNextMonth"), new Point(5, 5)),
				() => { Assert.Equal("1402/07/30", shown()); Ui.Click(Ui.Get<Control>(mc, "btnPriorMonth"), new Point(5, 5)); },
				() => { Assert.Equal("1402/06/30", shown()); click("_monthRect"); },
				() =>
				{
					// The month menu is open: Up picks its last month (Esfand), Enter takes it.
					Assert.Same(mc, (Ui.Get<ContextMenu>(mc, "monthMenu")).SourceControl);
					Ui.Press(mc, Keys.Up);
					Ui.Press(mc, Keys.Enter);
				},
				() => { Assert.Equal("1402/12/29", shown()); click("_yearRect"); },
				() => { Assert.True(year.Visible); Assert.Equal(1402, year.Value); year.UpButton(); },
				() => { Assert.Equal("1403/12/29", shown()); click("_todayRect"); },
				() =>
				{
					// The today link sets a date with no time part, as DateTime.Today has none.
					Assert.Equal(DateTime.Today, mc.Value);
					// DefaultValue is what Reset restores, read back as its solar string.
					mc.DefaultValue = DateHelper.Parse("1400/01/01");
					((IControl)mc).Reset();
					Assert.Equal("1400/01/01", shown());
				});
		}

		[Fact]
		public void GregorianDateTimePickerGivesADateTimeOrDBNull()
		{
			// Taken a second before the control exists, as the lower bound for the time Reset
			// fills in.
			DateTime made = DateTime.Now.AddSeconds(-1);
			var g = new GregorianDateTimePicker { TimeControlEnable = true };
			var date = Ui.Get<System.Windows.Forms.DateTimePicker>(g, "dtDate");
			Ui.Run(Stack(g), () =>
			{
				g.SetValue(new DateTime(2024, 3, 7, 14, 5, 0));
				Assert.Equal(new DateTime(2024, 3, 7, 14, 5, 0), g.GetValue());
				// The inner WinForms picker shows the Gregorian date as yyyy/MM/dd.
				Assert.Equal("2024/03/07", date.Text);
				g.SetValue(DBNull.Value);
				Assert.Equal(DBNull.Value, g.GetValue());
				g.Reset();
				Assert.InRange((DateTime)g.GetValue(), made, DateTime.Now);
				g.EditLock = true;
				Assert.True(g.EditLock);
				Assert.False(date.Enabled);
				g.SetError("خطا");
				Assert.Equal("خطا", ErrorOf(g));
				g.ClearError();
				Assert.Equal("", ErrorOf(g));
			});
		}

		[Fact]
		public void GregorianDateTypedIntoAnEmptyFieldIsKept()
		{
			var g = new GregorianDateTimePicker { TimeControlEnable = true };
			var date = Ui.Get<System.Windows.Forms.DateTimePicker>(g, "dtDate");
			var time = Ui.Get<System.Windows.Forms.DateTimePicker>(g, "dtTime");
			Ui.Run(Stack(g), (Action)(() =>
				{
					g.SetValue(new DateTime(2024, 3, 7, 14, 5, 0));
					g.SetValue(DBNull.Value);
					Assert.Equal(DBNull.Value, g.GetValue());
					// Three {RIGHT} presses reach the day part, where 11 is typed, and the time
					// picker gets 08 and 45. The expected value keeps the year and month set
					// before the DBNull.
					date.Focus();
				}), "{RIGHT}{RIGHT}{RIGHT}11", (Action)(() => time.Focus()), "{RIGHT}08{RIGHT}45",
				(Action)(() => Assert.Equal(new DateTime(2024, 3, 11, 8, 45, 0), g.GetValue())));
		}
	}
}
