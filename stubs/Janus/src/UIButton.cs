// Stand-in for the third-party Janus controls (Janus.Windows.EditControls), which no package registry
// serves: a WinForms Button that, in drop-down style, opens its DropDownContextMenu when clicked.
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.EditControls
{
	public enum ButtonStyle
	{
		Button,
		DropDownButton
	}

	/// <summary>Colours of one state of the button; the gradient settings are only kept.</summary>
	public class ButtonFormatStyle
	{
		private Color _backColor = Color.Empty;
		private Color _backColorGradient = Color.Empty;
		private BackgroundGradientMode _backgroundGradientMode;
		private float _blendGradient;

		public Color BackColor
		{
			get { return _backColor; }
			set { _backColor = value; }
		}

		public Color BackColorGradient
		{
			get { return _backColorGradient; }
			set { _backColorGradient = value; }
		}

		public BackgroundGradientMode BackgroundGradientMode
		{
			get { return _backgroundGradientMode; }
			set { _backgroundGradientMode = value; }
		}

		public float BlendGradient
		{
			get { return _blendGradient; }
			set { _blendGradient = value; }
		}
	}

	public class ButtonStateStyles
	{
		private readonly ButtonFormatStyle _formatStyle = new ButtonFormatStyle();
		private readonly ButtonFormatStyle _hotFormatStyle = new ButtonFormatStyle();
		private readonly ButtonFormatStyle _selectedFormatStyle = new ButtonFormatStyle();

		/// <summary>The normal state.</summary>
		public ButtonFormatStyle FormatStyle
		{
			get { return _formatStyle; }
		}

		/// <summary>Under the mouse.</summary>
		public ButtonFormatStyle HotFormatStyle
		{
			get { return _hotFormatStyle; }
		}

		/// <summary>Pressed.</summary>
		public ButtonFormatStyle SelectedFormatStyle
		{
			get { return _selectedFormatStyle; }
		}
	}

	/// <summary>
	/// In Button style a plain button raising Click; in DropDownButton style it shows an arrow and a click
	/// opens DropDownContextMenu under it, whose CommandClick tells which command was chosen.
	/// </summary>
	public class UIButton : Button
	{
		private ButtonStyle _buttonStyle = ButtonStyle.Button;
		private Janus.Windows.UI.Appearance _appearance = Janus.Windows.UI.Appearance.Normal;
		private Color _flatBorderColor = Color.Empty;
		private readonly ButtonStateStyles _stateStyles = new ButtonStateStyles();
		private VisualStyle _visualStyle;
		private UIContextMenu _dropDownContextMenu;

		public ButtonStyle ButtonStyle
		{
			get { return _buttonStyle; }
			set
			{
				_buttonStyle = value;
				Invalidate();
			}
		}

		public Janus.Windows.UI.Appearance Appearance
		{
			get { return _appearance; }
			set { _appearance = value; }
		}

		public Color FlatBorderColor
		{
			get { return _flatBorderColor; }
			set { _flatBorderColor = value; }
		}

		public ButtonStateStyles StateStyles
		{
			get { return _stateStyles; }
		}

		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set { _visualStyle = value; }
		}

		public UIContextMenu DropDownContextMenu
		{
			get { return _dropDownContextMenu; }
			set { _dropDownContextMenu = value; }
		}

		/// <summary>The look set by the designer code is applied once, when the button is created.</summary>
		protected override void OnCreateControl()
		{
			if (_appearance == Janus.Windows.UI.Appearance.Flat)
			{
				FlatStyle = FlatStyle.Flat;
				if (!_flatBorderColor.IsEmpty)
					FlatAppearance.BorderColor = _flatBorderColor;
			}
			if (!_stateStyles.FormatStyle.BackColor.IsEmpty)
				BackColor = _stateStyles.FormatStyle.BackColor;
			if (!_stateStyles.HotFormatStyle.BackColor.IsEmpty)
				FlatAppearance.MouseOverBackColor = _stateStyles.HotFormatStyle.BackColor;
			if (!_stateStyles.SelectedFormatStyle.BackColor.IsEmpty)
				FlatAppearance.MouseDownBackColor = _stateStyles.SelectedFormatStyle.BackColor;
			base.OnCreateControl();
		}

		protected override void OnClick(EventArgs e)
		{
			if (_buttonStyle == ButtonStyle.DropDownButton && _dropDownContextMenu != null)
			{
				_dropDownContextMenu.RightToLeft = RightToLeft;
				_dropDownContextMenu.Show(this, new Point(0, Height));
			}
			else
				base.OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_buttonStyle != ButtonStyle.DropDownButton)
				return;
			// A small down arrow at the end of the button.
			int x = RightToLeft == RightToLeft.Yes ? 6 : Width - 12;
			int y = Height / 2 - 1;
			Point[] arrow = { new Point(x, y), new Point(x + 6, y), new Point(x + 3, y + 3) };
			using (SolidBrush brush = new SolidBrush(ForeColor))
				e.Graphics.FillPolygon(brush, arrow);
		}
	}
}
