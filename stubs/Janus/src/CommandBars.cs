// Stand-in for the third-party Janus controls (Janus.Windows.UI.CommandBars), which no package registry
// serves: a context menu of keyed commands on a WinForms ContextMenuStrip, raising CommandClick with the
// command the user clicked.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	public delegate void CommandEventHandler(object sender, CommandEventArgs e);

	public class CommandEventArgs : EventArgs
	{
		private readonly UICommand _command;

		public CommandEventArgs(UICommand command)
		{
			_command = command;
		}

		public UICommand Command
		{
			get { return _command; }
		}
	}

	public class UICommand
	{
		private string _key;
		private string _text;
		private InheritableBoolean _checked = InheritableBoolean.False;

		public UICommand(string key, string text)
		{
			_key = key;
			_text = text;
		}

		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		public InheritableBoolean Checked
		{
			get { return _checked; }
			set { _checked = value; }
		}
	}

	/// <summary>The commands of a menu, in order, also found by their Key.</summary>
	public class UICommandCollection : Collection<UICommand>
	{
		public bool Contains(string key)
		{
			return this[key] != null;
		}

		/// <summary>The first command with this key, or null when there is none.</summary>
		public UICommand this[string key]
		{
			get
			{
				if (key == null)
					return null;
				foreach (UICommand command in this)
					if (command.Key == key)
						return command;
				return null;
			}
		}
	}

	/// <summary>
	/// Its items are built from Commands each time it opens, checked as the commands are; clicking an
	/// item raises CommandClick with that item's command.
	/// </summary>
	public class UIContextMenu : ContextMenuStrip
	{
		private readonly UICommandCollection _commands = new UICommandCollection();
		private VisualStyle _visualStyle;
		private DropDownAnimation _animation;

		public event CommandEventHandler CommandClick;

		public UICommandCollection Commands
		{
			get { return _commands; }
		}

		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set { _visualStyle = value; }
		}

		public DropDownAnimation Animation
		{
			get { return _animation; }
			set { _animation = value; }
		}

		protected override void OnOpening(CancelEventArgs e)
		{
			Items.Clear();
			foreach (UICommand command in _commands)
			{
				ToolStripMenuItem item = new ToolStripMenuItem(command.Text);
				item.Checked = command.Checked == InheritableBoolean.True;
				item.Tag = command;
				item.Click += new EventHandler(Item_Click);
				Items.Add(item);
			}
			base.OnOpening(e);
		}

		private void Item_Click(object sender, EventArgs e)
		{
			if (CommandClick != null)
				CommandClick(this, new CommandEventArgs((UICommand)((ToolStripItem)sender).Tag));
		}
	}
}
