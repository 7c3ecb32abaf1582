/*
 * Default frame line thickness, kept both as a decimal and as the matching double.
 */
namespace Ralsalor.Core.Constants
{
    public static class NavigatorConstants
    {
        public const decimal DefaultFrameLineThickness = 0.25m;
        public const double DefaultFrameLineThicknessDouble = (double)DefaultFrameLineThickness;
    }
}
