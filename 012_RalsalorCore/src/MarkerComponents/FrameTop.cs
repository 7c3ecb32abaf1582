/*
 * Top border choice for a grid component: None by default, or Solid.
 */
namespace Ralsalor.Core.MarkerComponents
{
	public enum FrameTop
	{
		None,
		Solid
	}
}
