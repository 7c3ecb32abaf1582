/*
 * Groups the frame-line features of a grid cell's four sides; each side is a separate reference
 * that stays null until assigned.
 */
namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudCellFeatures : Abstract.ICloudCellFeatures
    {
        public Abstract.ICloudCellSideFeatures Left { get; set; }
        public Abstract.ICloudCellSideFeatures Top { get; set; }
        public Abstract.ICloudCellSideFeatures Right { get; set; }
        public Abstract.ICloudCellSideFeatures Bottom { get; set; }
    }
}
