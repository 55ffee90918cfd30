namespace FENLEREN.Infra.UI.Controls
{
	/// <summary>
	/// State of an IDataBindManager. Browsing has three names (None, BrowseMode, View) with one
	/// value, because one manager drives the navigator, the editor and the common bar together.
	/// </summary>
	public enum EditModeStyle
	{
		None = 0,
		BrowseMode = None,
		View = None,
		EditMode,
		AddMode,
		EachRow,
		AllRows,
		SearchAllRows,
		DataSetSaving,
		CollectionSaving
	}
}
