/*
 * Separator styles: None by default, or HalfCut, Line or Dotted.
 */
namespace Ralsalor.Core.MarkerComponents
{
	public enum MarkerSeparator
	{
		None,
		HalfCut,
		Line,
		Dotted
	}
}
