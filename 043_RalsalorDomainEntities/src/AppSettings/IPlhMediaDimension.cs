/*
 * Marker interface for one kind of paper-sheet media; it adds no members of its own.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPlhMediaDimension : IPaperSheetMediaDimension, IMediaDimension
    {
    }
}
