using System.Windows.Forms;

namespace FENLEREN.Infra.UI.Controls.Win32
{
	#region Native NativeWindowsWithEvent Class

	/// <summary>
	/// Setting Handled to true stops the message from reaching the default window procedure.
	/// </summary>
	public delegate void MessageEventHandler(object Sender, ref System.Windows.Forms.Message msg, ref bool Handled);

	/// <summary>
	/// Native from System.Windows.Forms.NativeWindow With Raise Event ProcessMessage
	/// </summary>
	public class NativeWindowWithEvent : System.Windows.Forms.NativeWindow
	{
		/// <summary>
		/// Native event trigger
		/// </summary>
		public event MessageEventHandler ProcessMessage;
		/// <summary>
		/// Native overriden WndProc Method
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// With no subscriber every message goes straight to the default handling.
			if (ProcessMessage != null)
			{
				// invoke the delegate
				bool Handled = false;
				// Handlers may change the message through ref before it is passed on.
				ProcessMessage(this, ref m, ref Handled);
				if (!Handled)
					base.WndProc(ref m);
			}
			else
				base.WndProc(ref m);
		}
	}

	#endregion
}
