/*
 * Adds a double Width beside the base dimension's integer MediaWidth.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPpMediaDimension : IMediaDimension
    {
        double Width { get; set; }
    }
}
