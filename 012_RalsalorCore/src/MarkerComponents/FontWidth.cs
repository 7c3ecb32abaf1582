namespace Ralsalor.Core.MarkerComponents
{
	/// <summary>
	/// Horizontal compression applied to text glyphs.
	/// </summary>
	public enum FontWidth
	{
		Standard,
		Narrow,
		SemiNarrow
	}
}
