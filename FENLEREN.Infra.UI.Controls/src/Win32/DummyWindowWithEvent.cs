using System;
using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls.Win32
{
	#region DummyWindowsWithEvent Class

	/// <summary>
	/// Dummy Window Control With Event support
	/// </summary>
	public class DummyWindowWithEvent : NativeWindowWithEvent, IDisposable
	{
		#region Constractors & Distractors

		/// <summary>
		/// Dummy Window Control With Event support Default Constractor
		/// </summary>
		public DummyWindowWithEvent()
		{
			// Default CreateParams give a hidden window with no parent, used only to receive
			// messages.
			CreateParams cp = new CreateParams();
			CreateHandle(cp);
		}

		/// <summary>
		/// Destroy supported by IDisposable
		/// </summary>
		public void Dispose()
		{
			// Checking the handle lets Dispose be called more than once without destroying twice.
			if (Handle != IntPtr.Zero)
			{
				DestroyHandle();
			}
		}
		#endregion
	}
	#endregion
}
