/*
 * Ralsalor media shape: hole type, hole size, the hole centre's distances from the border, and
 * corner radius, the same members as ICloudMediaSettings.
 */
using MarkOnline.Core.Enums;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IMediaShapeSettings
    {
        HoleType HoleType { get; set; }
        decimal HoleWidth { get; set; }
        decimal HoleHeight { get; set; }
        decimal XFromBorderToHoleCenter { get; set; }
        decimal YFromBorderToHoleCenter { get; set; }
        decimal RoundedCornersRadius { get; set; }
    }
}
