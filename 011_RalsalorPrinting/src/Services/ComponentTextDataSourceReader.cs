/*
 * Turns a component data source into a text view model for printing: a text source marked fixed
 * yields a new view model built from its own text and metadata. Any other source falls back to the
 * view model's current model. IsSupported accepts only text data sources, and Evaluate has an
 * empty body, so Read needs no prior call.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities;
using IComponentDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSource;
using IComponentTextDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentTextDataSource;

namespace Ralsalor.Printing.Services
{
    public class ComponentTextDataSourceReader : IComponentDataSourceReader
    {
        public bool IsSupported(IComponentDataSource source)
        {
            return source is IComponentTextDataSource;
        }

        public bool IsNotDirectlyEditable { get { return false; } }

        public void Evaluate(IEditableGridComponentViewModel component, IMarkingDocument document)
        {

        }

        public ITextViewModel Read(IComponentDataSource source, IEditableGridComponentViewModel viewModel)
        {
            var textDataSource = source as IComponentTextDataSource;

            if (textDataSource != null && textDataSource.IsFixed)
            {
                return new TextViewModel(textDataSource.Text, textDataSource.Metadata);
            }

            // Non-text sources also reach this line, because the as-cast gives null for them.
            return viewModel.Model;
        }
    }
}
