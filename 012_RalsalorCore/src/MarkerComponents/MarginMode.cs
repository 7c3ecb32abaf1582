/*
 * Margin handling used by text box and frame settings; defaults to Normal.
 */
namespace Ralsalor.Core.MarkerComponents
{
	public enum MarginMode
	{
		Normal,
		Expansion
	}
}
