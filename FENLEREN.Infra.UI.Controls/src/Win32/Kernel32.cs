/*
 * Declares P/Invoke entry points into kernel32.dll for adding and deleting global atoms and for
 * locking and unlocking global memory blocks.
 */
using System;
using System.Runtime.InteropServices;

namespace FENLEREN.Infra.UI.Controls.Win32
{
	/// <summary>
	/// Native kernel32 Class Methods
	/// </summary>
	public class Kernel32
	{
		[DllImport("kernel32.dll")]
		public static extern int GlobalAddAtom(string Name);

		[DllImport("kernel32.dll")]
		public static extern int GlobalDeleteAtom(int atom);

		/// <summary>
		/// Each successful lock needs a matching GlobalUnlock call.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern IntPtr GlobalLock(IntPtr hMem);

		[DllImport("kernel32.dll")]
		public static extern bool GlobalUnlock(IntPtr hMem);
	}
}
