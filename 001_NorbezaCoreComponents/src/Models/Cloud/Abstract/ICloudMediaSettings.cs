/*
 * Media shape of a cloud marker: hole type, hole width and height, the hole centre's X and Y
 * distances from the border, and the corner radius.
 */
using MarkOnline.Core.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudMediaSettings
    {
        HoleType HoleType { get; set; }
        decimal HoleWidth { get; set; }
        decimal HoleHeight { get; set; }
        decimal XFromBorderToHoleCenter { get; set; }
        decimal YFromBorderToHoleCenter { get; set; }
        decimal RoundedCornersRadius { get; set; }
    }
}
