/*
 * Adds a single decimal Y offset to the base media dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PpdMediaDimension : MediaDimension, IPpdMediaDimension
    {
        public decimal OffsetY { get; set; }
    }
}
