namespace FENLEREN.Infra.UI.Controls
{
	/// <summary>
	/// A grid that a binding manager can focus and show or hide like a field.
	/// </summary>
	public interface IGrid
	{
		void Focus();

		bool Visible { get; set; }
	}
}
