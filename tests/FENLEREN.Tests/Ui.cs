using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace FENLEREN.Tests
{
	/// <summary>
	/// Plays a user's steps on real forms under Xvfb. SendKeys does nothing there (with no window
	/// manager the form never becomes active), so keys go in through Mono's X11 driver: SendKeys'
	/// strings as X key events to the focused window (so Shift and Ctrl are seen), typed characters
	/// and single keys to a control, and clicks, as posted window messages.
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

		/// <summary>
		/// Runs a form as the program does (its own modal message loop) while a timer plays the user's
		/// steps, one a tick: a string is keys (SendKeys syntax) typed into the focused control, one key
		/// event a tick; an Action is anything else. A message box that comes up is read and closed
		/// first. When the steps are done (or one failed) the windows opened since are closed.
		/// Returns the message box texts seen, in order.
		/// </summary>
		public static List<string> Run(Form form, params object[] steps)
		{
			try { return Play(() => form.ShowDialog(), null, steps); }
			finally { form.Dispose(); }	// with its controls' hot keys
		}

		public static List<string> Run(Form form, params Action[] steps)
		{
			return Run(form, steps.Cast<object>().ToArray());
		}

		/// <summary>The same for a body that opens its own modal windows (a login form, say).</summary>
		public static List<string> Run(Action body, params object[] steps)
		{
			return Play(body, null, steps);
		}

		/// <summary>Runs body; each message box it opens is answered with the button named answer. The texts seen.</summary>
		public static List<string> Answer(string answer, Action body)
		{
			return Play(body, answer, new object[0]);
		}

		static List<string> Play(Action body, string answer, object[] steps)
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
			int closing = 0;
			errors.Clear();
			var timer = new Timer { Interval = 40 };
			timer.Tick += delegate
			{
				// Steps run from the form's loop, not from the tick, so the timer still ticks in a
				// message box that a step opens.
				Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "MessageBoxForm");
				Form last = Application.OpenForms.Cast<Form>().Except(open).LastOrDefault();
				if (box != null)
				{
					texts.Add(Get<string>(box, "msgbox_text"));
					Button button = box.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == answer);
					box.BeginInvoke(button == null ? (Action)box.Close : button.PerformClick);
				}
				else if (last == null)
					return;
				else if (queue.Count > 0 && errors.Count == 0)
				{
					Action step = queue.Dequeue();
					last.BeginInvoke((Action)delegate
					{
						try { step(); }
						catch (Exception e) { errors.Add(e); }
					});
				}
				else if (closing++ < 75)	// done (or failed): the windows still open are closed, the last opened first
					last.BeginInvoke((Action)last.Close);
				else
				{
					timer.Stop();
					errors.Add(new InvalidOperationException("a window did not close"));
					Application.ExitThread();
				}
			};
			timer.Start();
			try { body(); }
			finally
			{
				timer.Dispose();
				foreach (Form f in Application.OpenForms.Cast<Form>().Except(open).ToList())
					f.Dispose();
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

		/// <summary>Characters typed into the control (WM_CHAR), whatever has the focus.</summary>
		public static void Type(Control c, string text)
		{
			foreach (char ch in text)
				Post(c.Handle, 0x102, ch, 0);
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
