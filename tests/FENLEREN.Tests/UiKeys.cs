using System;
using System.Collections;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace FENLEREN.Tests
{
	/// <summary>
	/// Plays a user's steps on a real form under Xvfb. SendKeys does nothing there (with no window
	/// manager the form never becomes active), so keys go in through Mono's X11 driver: key
	/// strokes as X key events (XplatUI.SendInput, so Shift is seen), typed characters and keys
	/// that driver does not map (F4, Esc, arrows) as posted window messages, clicks as posted
	/// mouse messages.
	/// </summary>
	public static class UiKeys
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Assembly Swf = typeof(Form).Assembly;
		static readonly Type Xplat = Swf.GetType("System.Windows.Forms.XplatUI"), Msg = Swf.GetType("System.Windows.Forms.Msg");

		/// <summary>
		/// Runs the form in its own message loop and plays one step a timer tick, so what a step
		/// sends is handled before the next one; then closes the windows left open and the form.
		/// A failed step fails the run, and so does a form that does not close within 3 s.
		/// </summary>
		public static void Run(Form form, params Action[] steps)
		{
			ExceptionDispatchInfo error = null;
			int next = 0, closing = 0;
			var timer = new Timer { Interval = 60 };
			timer.Tick += delegate
			{
				if (next < steps.Length && error == null)
					try { steps[next++](); }
					catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
				else if (closing++ == 0)
				{
					for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
						Application.OpenForms[i].Close();
				}
				else if (closing > 50)
				{
					timer.Stop();
					error = error ?? ExceptionDispatchInfo.Capture(new InvalidOperationException("the form did not close"));
					Application.ExitThread();
				}
			};
			form.StartPosition = FormStartPosition.Manual;
			form.Shown += delegate { timer.Start(); };
			Application.Run(form);
			timer.Dispose();
			if (error != null)
				error.Throw();
		}

		/// <summary>Key strokes pressed together (e.g. Shift, Space) and released, as X key events.</summary>
		public static void Send(Control target, params Keys[] chord)
		{
			Type msgT = Swf.GetType("System.Windows.Forms.MSG");
			var q = new Queue();
			for (int i = 0; i < chord.Length * 2; i++)
			{
				object m = Activator.CreateInstance(msgT);
				msgT.GetField("hwnd", All).SetValue(m, target.Handle);
				msgT.GetField("message", All).SetValue(m, Enum.ToObject(Msg, i < chord.Length ? 0x100 : 0x101));
				msgT.GetField("wParam", All).SetValue(m, (IntPtr)(int)chord[i < chord.Length ? i : chord.Length * 2 - 1 - i]);
				q.Enqueue(m);
			}
			Xplat.GetMethod("SendInput", All).Invoke(null, new object[] { target.Handle, q });
		}

		/// <summary>One key down and up, posted.</summary>
		public static void Press(Control target, Keys key)
		{
			Post(target, 0x100, (int)key, 0);
			Post(target, 0x101, (int)key, 0);
		}

		/// <summary>Typed characters (WM_CHAR), posted.</summary>
		public static void Type(Control target, string text)
		{
			foreach (char c in text)
				Post(target, 0x102, c, 0);
		}

		/// <summary>A left click at a point of the control, the mouse moved there first.</summary>
		public static void ClickAt(Control target, int x, int y)
		{
			Post(target, 0x200, 0, x | y << 16);
			Post(target, 0x201, 1, x | y << 16);
			Post(target, 0x202, 0, x | y << 16);
		}

		public static object Field(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
				if (t.GetField(name, All) != null)
					return t.GetField(name, All).GetValue(o);
			throw new MissingFieldException(o.GetType().Name, name);
		}

		static void Post(Control target, int message, int wParam, int lParam)
		{
			Xplat.GetMethod("PostMessage", All, null, new[] { typeof(IntPtr), Msg, typeof(IntPtr), typeof(IntPtr) }, null)
				.Invoke(null, new object[] { target.Handle, Enum.ToObject(Msg, message), (IntPtr)wParam, (IntPtr)lParam });
		}
	}
}
