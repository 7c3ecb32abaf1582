/*
 * Exposes one read-only flag, UseBoundingBox, for rendering code to query.
 */
namespace Ralsalor.Common.Services
{
    public interface IRenderingInfoService
    {
        bool UseBoundingBox { get; }
    }
}
