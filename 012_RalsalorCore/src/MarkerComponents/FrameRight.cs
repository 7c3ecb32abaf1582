/*
 * Right border choice for a grid component: None by default, or Solid.
 */
namespace Ralsalor.Core.MarkerComponents
{
	public enum FrameRight
	{
		None,
		Solid
	}
}
