/*
 * Adds a reversed flag and a Y offset to the base dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PpxMediaDimension : MediaDimension, IPpxMediaDimension
    {
        public bool IsReversed { get; set; }

        public double OffsetY { get; set; }
    }
}
