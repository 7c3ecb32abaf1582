/*
 * Cloud grid component for a hole, with a HoleShape and a double size.
 */
using MarkOnline.Core.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudHoleSettings : ICloudGridComponentSettings
    {
        HoleShape HoleShape { get; set; }
        double HoleSize { get; set; }
    }
}
