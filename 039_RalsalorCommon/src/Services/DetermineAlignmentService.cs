/*
 * Picks the horizontal alignment to use for content drawn at a given orientation. Horizontal keeps
 * the given alignment and HorizontalMirrored swaps Left and Right. Vertical orientations use the
 * vertical alignment instead: Top becomes Right and Bottom becomes Left. VerticalMirrored applies
 * the same swap after that, so Top ends up Left.
 */
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Common.Services
{
    public class DetermineAlignmentService : IDetermineAlignmentService
    {
        public Alignment DetermineFor(Alignment alignment, VAlignment vAlignment, Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Horizontal:
                    return alignment;
                case Orientation.HorizontalMirrored:
                    return Mirror(alignment);
                case Orientation.Vertical:
                    return Vertical(vAlignment);
                case Orientation.VerticalMirrored:
                    return Mirror(Vertical(vAlignment));
                // Any orientation value outside the four handled cases falls back to Left.
                default:
                    return Alignment.Left;
            }
        }

        private static Alignment Mirror(Alignment alignment)
        {
            switch (alignment)
            {
                case Alignment.Left:
                    return Alignment.Right;
                case Alignment.Right:
                    return Alignment.Left;
                // Center, CenterAll and any other value stay centered under mirroring.
                default:
                    return Alignment.Center;
            }
        }

        private static Alignment Vertical(VAlignment vAlignment)
        {
            switch (vAlignment)
            {
                case VAlignment.Top:
                    return Alignment.Right;
                case VAlignment.Bottom:
                    return Alignment.Left;
                // Center and any other VAlignment become Center.
                default:
                    return Alignment.Center;
            }
        }
    }
}
