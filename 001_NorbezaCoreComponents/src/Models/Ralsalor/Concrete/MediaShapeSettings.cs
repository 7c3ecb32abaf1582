/*
 * Plain data holder for the hole type and size, the hole centre's offsets from the border and the
 * corner radius, with no copy logic.
 */
using MarkOnline.Core.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class MediaShapeSettings : IMediaShapeSettings
    {
        public HoleType HoleType { get; set; }
        public decimal HoleWidth { get; set; }
        public decimal HoleHeight { get; set; }
        public decimal XFromBorderToHoleCenter { get; set; }
        public decimal YFromBorderToHoleCenter { get; set; }
        public decimal RoundedCornersRadius { get; set; }
    }
}
