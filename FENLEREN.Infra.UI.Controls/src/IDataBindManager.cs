namespace FENLEREN.Infra.UI.Controls
{
	/// <summary>
	/// The host's binding manager that the record bars drive: it holds the rows and the form's
	/// IControls, adds, edits, deletes, saves and rejects, and tells its state through EditMode.
	/// After each change of state the bars' ManageButtons is to be called.
	/// </summary>
	public interface IDataBindManager : IDataRowNavigator
	{
		EditModeStyle EditMode { get; }

		void AddNew();

		void Edit();

		void Delete();

		void SaveChanges();

		void RejectChanges();
	}
}
