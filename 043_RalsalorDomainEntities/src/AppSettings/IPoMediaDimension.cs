/*
 * Adds a diameter range and an optional cross-section, which is null when unset.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPoMediaDimension : IMediaDimension
    {
        double DiameterMin { get; set; }
        double DiameterMax { get; set; }
        double? CrossSection { get; set; }
    }
}
