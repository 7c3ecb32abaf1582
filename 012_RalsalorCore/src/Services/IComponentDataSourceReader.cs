/*
 * Reader for one kind of component data source, picked through IsSupported. Read turns a source
 * into a text view model for an editable grid component. Evaluate works out that component against
 * the marking document. IsNotDirectlyEditable marks the sources this reader handles.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities;
using IComponentDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSource;

namespace Ralsalor.Core.Services
{
    public interface IComponentDataSourceReader
    {
        bool IsSupported(IComponentDataSource source);
        bool IsNotDirectlyEditable { get; }

        void Evaluate(IEditableGridComponentViewModel component, IMarkingDocument document);

        ITextViewModel Read(IComponentDataSource source, IEditableGridComponentViewModel viewModel);
    }
}
