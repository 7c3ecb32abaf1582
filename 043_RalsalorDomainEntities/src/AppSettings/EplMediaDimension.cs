/*
 * Adds a label margin and a rotate-on-print flag to the base dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class EplMediaDimension : MediaDimension, IEplMediaDimension
    {
        public double LabelMargin { get; set; }

        public bool RotatedOnPrint { get; set; }
    }
}
