/*
 * Horizontal alignment choices; an unset value defaults to Left.
 */
namespace Ralsalor.Core.MarkerComponents
{
	public enum Alignment
	{
		Left,
		Center,
		CenterAll,
		Right
	}
}
