namespace Ralsalor.Core.MarkerComponents
{
	/// <summary>
	/// Horizontal compression applied to text glyphs.
	/// </summary>
	public enum FontWidth
	{
		Standard,
		Narrow,
		SemiNarrow,
		// The name the text box settings of Ralsalor.Markers.Components read.
		Default = Standard
	}
}
