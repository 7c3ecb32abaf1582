/*
 * Adds a rip-off height, a detailed width and height, diameter and cross-section bounds, and X and
 * Y offsets to the base dimension, all held as doubles.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PctMediaDimension : MediaDimension, IPctMediaDimension
    {
        /// <summary>
        ///     Whole height - RipOffHeight for printing on printer
        /// </summary>
        public double RipOffHeight { get; set; }

        public double DetailedHeight { get; set; }

        public double DetailedWidth { get; set; }

        public double DiameterMin { get; set; }

        public double DiameterMax { get; set; }

        public double CrossSectionMin { get; set; }

        public double CrossSectionMax { get; set; }

        public double OffsetX { get; set; }

        public double OffsetY { get; set; }
    }
}
