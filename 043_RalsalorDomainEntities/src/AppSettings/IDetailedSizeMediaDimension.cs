/*
 * Adds a double-precision width and height beside the base dimension's integer MediaWidth and
 * MediaHeight.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IDetailedSizeMediaDimension : IMediaDimension
    {
        double DetailedWidth { get; set; }
        double DetailedHeight { get; set; }
    }
}
