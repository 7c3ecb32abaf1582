/*
 * Frame shapes used by IFrameSettings.FrameType; an unset value means None.
 */
namespace Ralsalor.Core.MarkerComponents
{
	public enum FrameType
	{
		None,
		Square,
		Rounded,
		DoubleArrow,
		LeftArrow,
		RightArrow
	}
}
