/*
 * Adds nominal and final diameters and a thickness, all as doubles, to the base dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPhzMediaDimension : IMediaDimension
    {
        double DiameterNominal { get; set; }
        double DiameterFinal { get; set; }
        double Thickness { get; set; }
    }
}
