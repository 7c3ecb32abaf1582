/*
 * Cut and line options; an unset value defaults to None.
 */
namespace Ralsalor.Core.MarkerComponents
{
	public enum CutOption
	{
		None,
		SolidLine,
		Cut,
		Perforate,
		DashedLine
	}
}
