/*
 * Re-evaluates the variable sequence components for one ordering number and copies their new text
 * into the matching marker data entries.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class PrintingTemplateValueRefreshService : IPrintingTemplateValueRefreshService
    {
        private readonly IVariableSequenceExpressionEvaluator _variableSequenceExpressionEvaluator;

        public PrintingTemplateValueRefreshService(
            IVariableSequenceExpressionEvaluator variableSequenceExpressionEvaluator)
        {
            _variableSequenceExpressionEvaluator = variableSequenceExpressionEvaluator;
        }

        public IList<IMarkerData> Refresh(IList<IMarkerData> markerData, IEnumerable<IComponentSettings> componentSettings, int orderingNumber, IMarkingDocument document)
        {
            // ToList creates new lists that hold the same item objects, so updated texts and
            // values also change the caller's components and marker data.
            var components = componentSettings.ToList();
            var markerDataList = markerData.ToList();

            foreach (var component in components.OfType<IVariableSequenceSettings>())
            {
                foreach (IVariableSequencePart sequenceElement in component.Sequence)
                {
                    if (_variableSequenceExpressionEvaluator.ShouldRefresh(sequenceElement.PartType))
                    {
                        // The evaluator receives the caller's markerData. Entries already updated
                        // for earlier components are the same objects, so later components see
                        // their new values.
                        sequenceElement.Text = _variableSequenceExpressionEvaluator.EvaluateText(sequenceElement, markerData, document, orderingNumber);
                    }
                }

                // The cast throws if a sequence component is not a grid component. Only the first
                // entry with a matching key is updated, and components with no entry are skipped.
                var markerDataItem = markerDataList.FirstOrDefault(x => x.Key == ((IGridComponentSettings)component).Id);
                if (markerDataItem != null)
                {
                    markerDataItem.Value = component.GetText();
                }
            }

            return markerDataList;
        }
    }
}
