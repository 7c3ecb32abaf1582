/*
 * Adds an overlay description string to the base media dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IOverlayMediaDimension : IMediaDimension
    {
        string OverlayDescription { get; set; }
    }
}
