/*
 * Adds decimal X and Y offsets and a spacer to the base dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PplMediaDimension : MediaDimension, IPplMediaDimension
    {
        public decimal OffsetX { get; set; }

        public decimal OffsetY { get; set; }

        public decimal Spacer { get; set; }
    }
}
