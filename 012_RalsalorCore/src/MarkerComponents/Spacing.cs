namespace Ralsalor.Core.MarkerComponents
{
	/// <summary>
	/// Spacing between text characters.
	/// </summary>
	public enum Spacing
	{
		Standard,
		Narrow,
		Wide
	}
}
