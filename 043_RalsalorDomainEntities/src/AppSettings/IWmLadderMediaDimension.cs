/*
 * Has the same combined contracts and diameters as the ladder dimension without extending it, and
 * adds an offset and a block height, sector count and single void, with no block margins.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IWmLadderMediaDimension : IForcedLayoutMediaDimension, IMediaDimension, IComplexMediaDimension, IOverlayMediaDimension, ISegmentedMediaDimension
    {
        double DiameterNominal { get; set; }
        double DiameterFinal { get; set; }
        double Offset { get; set; }
        int MarkerBlockHeight { get; set; }
        int MarkerBlockSectorsCount { get; set; }
        int MarkerBlockVoid { get; set; }
    }
}
