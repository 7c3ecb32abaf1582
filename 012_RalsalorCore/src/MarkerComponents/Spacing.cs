namespace Ralsalor.Core.MarkerComponents
{
	/// <summary>
	/// Spacing between text characters.
	/// </summary>
	public enum Spacing
	{
		Standard,
		Narrow,
		Wide,
		// The name the text box settings of Ralsalor.Markers.Components and Ralsalor.NavigatorPane read.
		None = Standard
	}
}
