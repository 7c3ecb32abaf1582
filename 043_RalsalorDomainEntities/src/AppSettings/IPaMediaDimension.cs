/*
 * Adds minimum and maximum diameter and cross-section values, as doubles, to the base dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPaMediaDimension : IMediaDimension
    {
        double DiameterMin { get; set; }
        double DiameterMax { get; set; }
        double CrossSectionMin { get; set; }
        double CrossSectionMax { get; set; }
    }
}
