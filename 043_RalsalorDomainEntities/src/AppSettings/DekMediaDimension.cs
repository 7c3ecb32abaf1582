/*
 * Adds two decimal offsets to the base media dimension fields.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class DekMediaDimension : MediaDimension, IDekMediaDimension
    {
        public decimal Offset { get; set; }

        public decimal OffsetX { get; set; }
    }
}
