/*
 * Adds nominal and final diameters and a thickness to the base dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PhzMediaDimension : MediaDimension, IPhzMediaDimension
    {
        public PhzMediaDimension()
        {
        }

        /// <summary>
        /// Passes type, height and code to the base constructor, so width, margins and sensor keep
        /// their defaults.
        /// </summary>
        public PhzMediaDimension(string code, int mediaHeight, double diameterNominal, double diameterFinal,
            double thickness, IMediaType mediaType) : base(mediaType, mediaHeight, code)
        {
            DiameterNominal = diameterNominal;
            DiameterFinal = diameterFinal;
            Thickness = thickness;
        }

        public double DiameterNominal { get; set; }

        public double DiameterFinal { get; set; }

        public double Thickness { get; set; }
    }
}
