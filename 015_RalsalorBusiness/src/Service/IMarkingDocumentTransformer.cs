/*
 * Transforms a marking document; IsSupported tells which pairs of source and target printer ids it
 * handles.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.Service
{
    public interface IMarkingDocumentTransformer
    {
        bool IsSupported(int sourcePrinterId, int targetPrinterId);

        void Transform(IMarkingDocument document);
    }
}
