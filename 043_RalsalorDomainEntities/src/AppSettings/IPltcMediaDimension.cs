/*
 * Adds only a removable flag to the base media dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPltcMediaDimension : IMediaDimension
    {
        bool IsRemovable { get; set; }
    }
}
