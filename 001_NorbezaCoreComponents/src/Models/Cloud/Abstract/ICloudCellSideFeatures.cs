/*
 * A cell side's line type, with thickness and padding that may be null.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudCellSideFeatures
    {
        FrameLineType Type { get; set; }
        decimal? Thickness { get; set; }
        decimal? Padding { get; set; }
    }
}
