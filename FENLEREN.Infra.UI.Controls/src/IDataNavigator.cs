namespace FENLEREN.Infra.UI.Controls
{
	/// <summary>
	/// A record bar bound to one binding manager. ManageButtons shows its buttons for the
	/// manager's state and then passes the call on to the navigator chained after it.
	/// </summary>
	public interface IDataNavigator
	{
		IDataBindManager BindingManager { get; set; }

		void ManageButtons();
	}
}
