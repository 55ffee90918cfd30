namespace FENLEREN.Infra.UI.Controls
{
	#region Using Namespce

	using System.Drawing.Imaging;
	using System.Windows.Forms;

	#endregion
}
