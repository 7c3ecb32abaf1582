/*
 * Combines the forced-layout and detailed-size contracts and adds a rip-off height, diameter and
 * cross-section ranges, and X and Y offsets.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPctMediaDimension : IForcedLayoutMediaDimension, IMediaDimension, IDetailedSizeMediaDimension
    {
        double RipOffHeight { get; set; }
        double DiameterMin { get; set; }
        double DiameterMax { get; set; }
        double CrossSectionMin { get; set; }
        double CrossSectionMax { get; set; }
        double OffsetX { get; set; }
        double OffsetY { get; set; }
    }
}
