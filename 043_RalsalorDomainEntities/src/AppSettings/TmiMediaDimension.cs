/*
 * Inherits from MediaDimension and implements the offset and spacer members as plain settable
 * auto-properties with no validation.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class TmiMediaDimension : MediaDimension, ITmiMediaDimension
    {
        public decimal OffsetX { get; set; }

        public decimal OffsetY { get; set; }

        public decimal Spacer { get; set; }
    }
}
