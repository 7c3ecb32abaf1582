/*
 * Turns a variable sequence data source into a single text view model for a grid component.
 * Evaluate runs each part of the sequence through the expression evaluator and stores the result
 * on that part's TextModel. Read later joins those stored texts and their metadata, so it depends
 * on Evaluate having run on the same sequence. Only IComponentVariableDataSource sources are
 * accepted, and their text is reported as not directly editable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities;
using IComponentDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSource;
using IComponentDataSourceSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSourceSettings;
using IComponentVariableDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentVariableDataSource;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class ComponentVariableDataSourceReader : IComponentDataSourceReader
    {
        private readonly IVariableSequenceExpressionEvaluator _variableSequenceExpressionEvaluator;

        public ComponentVariableDataSourceReader(IVariableSequenceExpressionEvaluator variableSequenceExpressionEvaluator)
        {
            _variableSequenceExpressionEvaluator = variableSequenceExpressionEvaluator;
        }

        /// <inheritdoc />
        public bool IsSupported(IComponentDataSource source)
        {
            return source is IComponentVariableDataSource;
        }

        /// <inheritdoc />
        public bool IsNotDirectlyEditable => true;

        /// <inheritdoc />
        public void Evaluate(IEditableGridComponentViewModel component, IMarkingDocument document)
        {
            var markerViewModel = component.MarkerViewModel;

            // Both casts throw InvalidCastException if the settings or the data source are of
            // another type; IsSupported is the check for the data source.
            var sequence = (IComponentVariableDataSource)((IComponentDataSourceSettings)component.Settings).DataSource;
            var components = markerViewModel.GetComponentsModel();

            foreach (var part in sequence.Sequence)
            {
                // Each part is evaluated with the marker's component models, the document and the
                // marker's ordering number, and the result replaces the part's previous TextModel.
                part.TextModel = _variableSequenceExpressionEvaluator.EvaluateText(part, components, document, markerViewModel.OrderingNumber);
            }
        }
        
        /// <inheritdoc />
        public ITextViewModel Read(IComponentDataSource source, IEditableGridComponentViewModel viewModel)
        {
            var value = new StringBuilder();
            var metadata = new List<ITextMetadata>();
            var offset = 0;

            foreach (var part in ((IComponentVariableDataSource) source).Sequence)
            {
                value.Append(part.TextModel.JoinedValue);
                // Each part's metadata offsets count from the start of that part, so they are
                // shifted by the length of the text already appended. For parts "AB" and "CDE", a
                // metadata entry at offset 1 in the second part ends up at offset 3 in "ABCDE".
                metadata.AddRange(part.TextModel.Metadata.Select(f => new TextMetadata
                {
                    Alignment = f.Alignment,
                    Length = f.Length,
                    Offset = f.Offset + offset,
                }));
                offset += part.TextModel.JoinedValue.Length;
            }

            return new TextViewModel(value.ToString(), metadata);
        }
    }
}
