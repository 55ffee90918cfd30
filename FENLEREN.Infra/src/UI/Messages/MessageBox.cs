/*
 * Shows WinForms message boxes that read right to left, with right-aligned text and the first
 * button as the default; the one-argument form gives an OK box with no caption and no icon.
 */
using System;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Messages
{
	/// <summary>
	/// The right-to-left (Persian) message box.
	/// </summary>
	public static class MessageBox
	{
		/// <summary>
		/// Both flags are needed: RtlReading sets the reading order and RightAlign sets the
		/// alignment.
		/// </summary>
		private const MessageBoxOptions Rtl = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;

		public static DialogResult ShowMessage(string text)
		{
			return ShowMessage(text, string.Empty, MessageBoxButtons.OK);
		}

		public static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons)
		{
			return System.Windows.Forms.MessageBox.Show(text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, Rtl);
		}

		public static DialogResult ShowMessage(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return System.Windows.Forms.MessageBox.Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, Rtl);
		}
	}
}
