namespace FENLEREN.Infra.UI.Controls
{
	/// <summary>
	/// The corner of a control that PromptProvider places its prompt label and asterisk at.
	/// </summary>
	public enum OffsetPointStyle
	{
		TopRight = 0,
		TopLeft,
		BottomRight,
		BottomLeft
	}
}
