// Stand-in for the third-party Janus controls (Janus.Windows.GridEX.EditControls), which no package
// registry serves: the masked edit box is a WinForms MaskedTextBox (Text, ReadOnly, focus and colours).
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
	public class MaskedEditBox : MaskedTextBox
	{
	}
}
