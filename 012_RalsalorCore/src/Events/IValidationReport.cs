/*
 * Counts of broken markers, errors and warnings for one marking document.
 */
namespace Ralsalor.Core.Events
{
    public interface IValidationReport
    {
        int BrokenMarkers { get; }
        int ErrorsCount { get; }
        int WarningsCount { get; }
        int MarkingDocumentId { get; }
    }
}
