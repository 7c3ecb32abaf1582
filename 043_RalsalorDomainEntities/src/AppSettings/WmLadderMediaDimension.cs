/*
 * Settable data holder that adds diameter, offset and marker-block values to
 * ComplexMediaDimension, with no validation or logic.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class WmLadderMediaDimension : ComplexMediaDimension, IWmLadderMediaDimension
    {
        public double DiameterNominal { get; set; }
        public double DiameterFinal { get; set; }
        public double Offset { get; set; }
        /// <summary>
        /// Marker-block values are integers, unlike the double-valued diameters and offset.
        /// </summary>
        public int MarkerBlockHeight { get; set; }
        public int MarkerBlockSectorsCount { get; set; }
        public int MarkerBlockVoid { get; set; }
    }
}
