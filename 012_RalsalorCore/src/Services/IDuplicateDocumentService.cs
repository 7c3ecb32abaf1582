/*
 * Copies a marking document, optionally into a given project while keeping its name, and copies a
 * single marker into a document.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.Core.Services
{
    public interface IDuplicateDocumentService
    {
        IMarkingDocument DuplicateDocumentEntity(IMarkingDocument markingDocument);

        IMarkingDocument DuplicateDocumentEntity(IMarkingDocument markingDocument, IProject documentProject, bool useTheSameName);

        IMarker DuplicateMarker(IMarker marker, IMarkingDocument markingDocument);
    }
}
