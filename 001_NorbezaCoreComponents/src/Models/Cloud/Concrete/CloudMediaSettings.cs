/*
 * Media hole settings: the hole type and size, the offsets from the border to the hole centre, and
 * the corner radius, using the MarkOnline hole type enum.
 */
using MarkOnline.Core.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudMediaSettings : Abstract.ICloudMediaSettings
    {
        public HoleType HoleType { get; set; }
        public decimal HoleWidth { get; set; }
        public decimal HoleHeight { get; set; }
        public decimal XFromBorderToHoleCenter { get; set; }
        public decimal YFromBorderToHoleCenter { get; set; }
        public decimal RoundedCornersRadius { get; set; }
    }
}
