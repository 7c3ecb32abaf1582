/*
 * Vertical alignment choices; Center is listed first, so an unset value is Center.
 */
namespace Ralsalor.Core.MarkerComponents
{
	public enum VAlignment
	{
		Center,
		Top,
		Bottom
	}
}
