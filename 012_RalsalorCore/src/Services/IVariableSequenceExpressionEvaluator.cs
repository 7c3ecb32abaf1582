/*
 * Evaluates one variable sequence part into a text model for a document and an ordering number.
 * The source can be either text view models or marker data. The service also lists the formats a
 * part supports and generates every part that is available.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities;
using System.Collections.Generic;

namespace Ralsalor.Core.Services
{
    public interface IVariableSequenceExpressionEvaluator
    {
        ITextModel EvaluateText(IVariableSequencePart part, IList<ITextViewModel> textModels, IMarkingDocument document, int orderingNumber);

        ITextModel EvaluateText(IVariableSequencePart part, IList<IMarkerData> data, IMarkingDocument document, int orderingNumber);

        IList<string> EvaluateFormats(IVariableSequencePart part);

        IEnumerable<IVariableSequencePart> GenerateAvailableParts();
    }
}
