/*
 * Adds focus tracking to the marker service base. Each FocusChangedEvent stores the focused grid
 * component and dispatches to a derived-class hook chosen by its type. A text box goes to
 * FocusedTextBox and any other non-null component goes to FocusedGridComponent. A null focus falls
 * back to SelectedMarkerChanged, so derived classes react to the selected markers instead.
 */
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.NavigatorPane.Service
{
    public abstract class OperateOnMarkerLineByLineServiceBase : OperateOnMarkerServiceBase
    {
        private IGridComponentViewModel _focusedComponent;
        protected abstract void FocusedTextBox(ITextBoxComponentViewModel component);
        protected abstract void FocusedGridComponent(IGridComponentViewModel component);

        protected IGridComponentViewModel FocusedComponentViewModel
        {
            get => _focusedComponent;
            private set => _focusedComponent = value;
        }


        protected OperateOnMarkerLineByLineServiceBase(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            eventAggregator.GetEvent<FocusChangedEvent>()?.Subscribe(FocusChangedHandler);
        }

        private void FocusChangedHandler(IGridComponentViewModel e)
        {
            FocusedComponentViewModel = e;
            // This check comes before the non-null case, which would otherwise catch text boxes
            // too.
            if (e is ITextBoxComponentViewModel textBoxViewModel)
            {
                FocusedTextBox(textBoxViewModel);
                return;
            }

            if (e != null)
            {
                FocusedGridComponent(e);
                return;
            }

            SelectedMarkerChanged();
        }
    }
}
