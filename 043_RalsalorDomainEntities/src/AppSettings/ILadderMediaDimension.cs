/*
 * Combines the forced-layout, complex, overlay and segmented dimension contracts, and adds nominal
 * and final diameters, paper width and the geometry of a marker block.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface ILadderMediaDimension : IForcedLayoutMediaDimension, IMediaDimension, IComplexMediaDimension, IOverlayMediaDimension, ISegmentedMediaDimension
    {
        double DiameterNominal { get; set; }
        double DiameterFinal { get; set; }
        int MarkerBlockHeight { get; set; }
        int MarkerPaperWidth { get; set; }
        int MarkerBlockSectorsCount { get; set; }
        /// <summary>
        /// The block's margins on each of its four sides, followed by separate horizontal and
        /// vertical void sizes.
        /// </summary>
        int MarkerBlockMarginTop { get; set; }
        int MarkerBlockMarginBottom { get; set; }
        int MarkerBlockMarginLeft { get; set; }
        int MarkerBlockMarginRight { get; set; }
        int MarkerBlockVoidHorizontal { get; set; }
        int MarkerBlockVoidVertical { get; set; }
    }
}
