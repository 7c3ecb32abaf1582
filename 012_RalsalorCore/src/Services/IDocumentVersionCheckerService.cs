/*
 * Checks whether a marking document's version is compatible.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.Core.Services
{
    public interface IDocumentVersionCheckerService
    {
        bool CheckVersionCompatibility(IMarkingDocument document);
    }
}
