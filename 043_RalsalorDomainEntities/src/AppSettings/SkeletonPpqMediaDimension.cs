/*
 * Adds a settable decimal Y offset to the complex media dimension class and its interface.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class SkeletonPpqMediaDimension : ComplexMediaDimension, ISkeletonPpqMediaDimension
    {
        public decimal OffsetY { get; set; }
    }

    public interface ISkeletonPpqMediaDimension : IComplexMediaDimension
    {
        /// <summary>
        /// Lets code holding only the interface read and change the offset.
        /// </summary>
        decimal OffsetY { get; set; }
    }
}
