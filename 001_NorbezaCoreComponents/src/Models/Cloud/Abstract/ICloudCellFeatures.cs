/*
 * Border features of a cloud grid cell, with one ICloudCellSideFeatures for each of the four
 * sides.
 */
namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudCellFeatures
    {
        ICloudCellSideFeatures Left { get; set; }
        ICloudCellSideFeatures Top { get; set; }
        ICloudCellSideFeatures Right { get; set; }
        ICloudCellSideFeatures Bottom { get; set; }
    }
}
