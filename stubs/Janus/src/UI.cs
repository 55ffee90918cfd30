// Stand-in for the third-party Janus controls (Janus.Windows.UI), which no package registry serves:
// only the enum members that the FENLEREN controls use. Values are stored by the controls that take them.
namespace Janus.Windows.UI
{
	public enum VisualStyle
	{
		Office2007
	}

	public enum DropDownAnimation
	{
		Slide
	}

	public enum InheritableBoolean
	{
		False,
		True
	}

	/// <summary>Normal keeps the system look; Flat draws a flat button with its FlatBorderColor.</summary>
	public enum Appearance
	{
		Normal,
		Flat
	}

	public enum BackgroundGradientMode
	{
		Vertical
	}
}
