/*
 * Component orientation choices; an unset value is Horizontal.
 */
namespace Ralsalor.Core.MarkerComponents
{
	public enum Orientation
	{
		Horizontal,
		Vertical,
		HorizontalVertical,
		VerticalMirrored,
		HorizontalMirrored
	}
}
