using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls
{
	/// <summary>
	/// Raises Pressed when its Shortcut is pressed in any window of this application. It watches
	/// the application's key messages through a message filter (user32's RegisterHotKey is not
	/// there under Mono) and takes the key, so the focused control does not see it. The filter
	/// is removed when the hot key is disposed with its container.
	/// </summary>
	public class Hotkey : Component, IMessageFilter
	{
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_SYSKEYDOWN = 0x0104;

		private Shortcut _shortcut = Shortcut.None;
		private bool _filtering = false;

		public event EventHandler Pressed;

		public Hotkey()
		{
		}

		public Hotkey(IContainer container)
		{
			container.Add(this);
		}

		[DefaultValue(Shortcut.None)]
		public Shortcut Shortcut
		{
			get { return _shortcut; }
			set
			{
				_shortcut = value;
				if (_shortcut != Shortcut.None && !_filtering)
				{
					Application.AddMessageFilter(this);
					_filtering = true;
				}
				else if (_shortcut == Shortcut.None && _filtering)
				{
					Application.RemoveMessageFilter(this);
					_filtering = false;
				}
			}
		}

		protected virtual void OnPressed(EventArgs e)
		{
			if (Pressed != null)
				Pressed(this, e);
		}

		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN)
				return false;
			Keys key = (Keys)(int)(m.WParam.ToInt64() & 0xFFFF) | Control.ModifierKeys;
			if (_shortcut == Shortcut.None || key != (Keys)_shortcut)
				return false;
			OnPressed(EventArgs.Empty);
			return true;
		}

		protected override void Dispose(bool disposing)
		{
			if (_filtering)
			{
				Application.RemoveMessageFilter(this);
				_filtering = false;
			}
			base.Dispose(disposing);
		}
	}
}
