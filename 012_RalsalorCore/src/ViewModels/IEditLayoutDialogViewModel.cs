/*
 * Modal dialog view model for editing the layout of marker components. Initialize receives the
 * document media, the component settings and the navigator view model. The read-only media,
 * colour, size, orientation, header, shape and overlay members describe the marker being drawn.
 * The cell type converters are the parameter type of ChangeSelectedCellsTypeCommand, and splitter
 * drags arrive through the two DragDelta methods.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Prism.Commands;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;

namespace Ralsalor.Core.ViewModels
{
    public interface IEditLayoutDialogViewModel : IModalDialogViewModel
    {
        string Title { get; }

        IList<IComponentSettings> MarkerComponentsSettings { get; }

        ICellTypeConverter[] CellTypeConverters { get; }

        DelegateCommand<ICellTypeConverter> ChangeSelectedCellsTypeCommand { get; set; }

        IMedia DocumentMedia { get; }

        string MediaColorCode { get; }

        string ForegroundColorCode { get; }

        decimal MediaHeight { get; }

        decimal MediaWidth { get; }

        MarkerOrientation MarkerOrientation { get; }

        bool IsDoubleHeader { get; }

        DelegateCommand ApplyNewLayoutCommand { get; }

        void Initialize(IMedia documentMedia, IList<IComponentSettings> componentsSettings, INavigatorViewModelCore navigatorViewModel);
        /// <summary>
        /// Takes an int and a double, which matches ILayoutGridSplitterViewModel.OnMoveAction as an
        /// Action&lt;int, double&gt;, so the method can be assigned there; the horizontal variant
        /// has the same shape.
        /// </summary>
        void VerticalSplitterOnDragDeltaAction(int splitterAfterColumn, double dragDelta);
        void HorizontalSplitterOnDragDeltaAction(int splitterAfterRow, double dragDelta);
        string ShapeDescription { get; }
        string OverlayDescription { get; }
        bool CanChangeMargins { get; set; }
    }
}
