/*
 * Segmented media dimension that adds nominal and final diameters and the geometry of a marker
 * block: its height, paper width, sector count, four margins, and horizontal and vertical voids.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class LadderMediaDimension : ComplexMediaDimension, ILadderMediaDimension
    {
        public double DiameterNominal { get; set; }

        public double DiameterFinal { get; set; }

        public int MarkerBlockHeight { get; set; }

        public int MarkerPaperWidth { get; set; }

        public int MarkerBlockSectorsCount { get; set; }

        public int MarkerBlockMarginTop { get; set; }

        public int MarkerBlockMarginBottom { get; set; }

        public int MarkerBlockMarginLeft { get; set; }

        public int MarkerBlockMarginRight { get; set; }

        public int MarkerBlockVoidHorizontal { get; set; }

        public int MarkerBlockVoidVertical { get; set; }
    }
}
