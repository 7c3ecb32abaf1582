/*
 * A disposable cell data type with a name and a data template name. It is initialized with the
 * navigator view model and can be updated from an editable grid component. It also reports whether
 * it is valid and composes an IComponentDataSource.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System;
using Ralsalor.Core.Models;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;

namespace Ralsalor.Core.ViewModels
{
    public interface ICellDataTypeViewModel : IDataTemplateNameProvider, IDisposable
    {
        string Name { get; }

        TextWithMetadata ActualText { get; }

        void Initialize(INavigatorViewModelCore navigatorViewModelCore);

        void UpdateFromComponent(IEditableGridComponentViewModel viewModel);

        bool IsValid { get; }

        IComponentDataSource ComposeDataSource();
    }
}
