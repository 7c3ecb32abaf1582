/*
 * Recomputes the printed values of components whose data source is variable. Each sequence part's
 * text is re-evaluated for the given ordering number. The first reader that supports the source
 * then turns it into a value and serialized metadata, which are stored on the marker data entry
 * whose key equals the component id.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.GridReliant.Thermo.Services {
    public class PrintingTemplateValueRefreshService : IPrintingTemplateValueRefreshService {
        private readonly IVariableSequenceExpressionEvaluator variableSequenceExpressionEvaluator;
        private readonly IComponentDataSourceReader[] componentDataSourceReaders;
        private readonly ISerializer serializer;

        public PrintingTemplateValueRefreshService(IVariableSequenceExpressionEvaluator variableSequenceExpressionEvaluator, IComponentDataSourceReader[] componentDataSourceReaders, ISerializer serializer) {
            this.variableSequenceExpressionEvaluator = variableSequenceExpressionEvaluator;
            this.componentDataSourceReaders = componentDataSourceReaders;
            this.serializer = serializer;
        }

        public IList<IMarkerData> Refresh(IList<IMarkerData> markerData, IEnumerable<IComponentSettings> componentSettings, int orderingNumber, IMarkingDocument document) {
            var componentSettingsList = componentSettings.ToList();
            // ToList copies only the list, not its entries, so values written below also show up
            // through the caller's list.
            var markerDataList = markerData.ToList();
            foreach (var item in componentSettingsList.OfType<IComponentDataSourceSettings>().Where(s => s.DataSource is IComponentVariableDataSource)) {
                foreach (var sequencePart in ((IComponentVariableDataSource)item.DataSource).Sequence) {
                    // The settings are changed in place, and this happens before Read below so the
                    // reader works on the freshly evaluated parts; evaluation is always given the
                    // markerData as passed in.
                    sequencePart.TextModel = variableSequenceExpressionEvaluator.EvaluateText(sequencePart, markerData, document, orderingNumber);
                }
                var componentMarkerData = markerDataList.FirstOrDefault(x => x.Key == item.Id);
                var dataSourceReader = componentDataSourceReaders.FirstOrDefault(reader => reader.IsSupported(item.DataSource));
                // A component with no matching entry or no supporting reader keeps only its
                // re-evaluated sequence, and nothing is written to marker data.
                if (componentMarkerData != null && dataSourceReader != null) {
                    var textModel = dataSourceReader.Read(item.DataSource, null);
                    componentMarkerData.Value = textModel.JoinedValue;
                    componentMarkerData.MetaData = serializer.Serialize(textModel.Metadata);
                }
            }
            return markerDataList;
        }
    }
}
