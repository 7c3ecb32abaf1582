/*
 * Adds minimum and maximum bounds for diameter and for cross-section to the base media dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PaMediaDimension : MediaDimension, IPaMediaDimension
    {
        public double DiameterMin { get; set; }

        public double DiameterMax { get; set; }

        public double CrossSectionMin { get; set; }

        public double CrossSectionMax { get; set; }
    }
}
