/*
 * Declares P/Invoke entry points into user32.dll for registering and removing hot keys.
 */
using System;
using System.Runtime.InteropServices;

namespace FENLEREN.Infra.UI.Controls.Win32
{
	/// <summary>
	/// Native user32 Class Methods
	/// </summary>
	public class User32
	{

		/// <summary>
		/// Removal needs the same window handle and id used here.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vlc);

		[DllImport("user32.dll")]
		public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

	}
}
