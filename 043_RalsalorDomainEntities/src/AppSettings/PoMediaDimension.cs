/*
 * Adds minimum and maximum diameters and an optional cross-section to the base dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PoMediaDimension : MediaDimension, IPoMediaDimension
    {
        public PoMediaDimension()
        {
        }

        /// <summary>
        /// The diameterMax argument comes before diameterMin, so swapping them at a call site still
        /// compiles.
        /// </summary>
        public PoMediaDimension(string code, int mediaHeight, double? crossSection, double diameterMax, double diameterMin,
            IMediaType mediaType) : base(mediaType, mediaHeight, code)
        {
            DiameterMax = diameterMax;
            CrossSection = crossSection;
            DiameterMin = diameterMin;
        }

        public double DiameterMin { get; set; }

        public double DiameterMax { get; set; }

        public double? CrossSection { get; set; }
    }
}
