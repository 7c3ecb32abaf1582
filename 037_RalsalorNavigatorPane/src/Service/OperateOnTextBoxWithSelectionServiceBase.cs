/*
 * Tracks at most one focused text box view model and turns its Selection and CaretIndex property
 * changes into SelectionChanged and CursorPositionChanged calls for derived classes. Focusing a
 * text box or a grid component, or a change of selected marker, first drops the old subscription
 * and then calls SelectionChanged so derived state is refreshed.
 */
using System.ComponentModel;
using Prism.Events;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.NavigatorPane.Service
{
    public abstract class OperateOnTextBoxWithSelectionServiceBase : OperateOnMarkerLineByLineServiceBase
    {
        private ITextBoxComponentViewModel _textBoxComponentViewModel;
        public abstract void SelectionChanged();
        public abstract void CursorPositionChanged();

        protected OperateOnTextBoxWithSelectionServiceBase(IEventAggregator eventAggregator) : base(eventAggregator)
        {
        }

        protected override void SelectedMarkerChanged()
        {
            // Unsubscribing first keeps a text box that has lost focus from triggering calls after
            // focus or selection has moved.
            DetachFromPropertyChanged();
            SelectionChanged();
        }

        protected override void FocusedTextBox(ITextBoxComponentViewModel component)
        {
            DetachFromPropertyChanged();
            _textBoxComponentViewModel = component;
            _textBoxComponentViewModel.PropertyChanged += TextBoxComponentViewModelPropertyChanged;
            SelectionChanged();
        }

        private void TextBoxComponentViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof gives just the member name, so these match "Selection" and "CaretIndex"; the
            // two checks are independent.
            if (e.PropertyName == nameof(_textBoxComponentViewModel.Selection))
            {
                SelectionChanged();
            }
            if (e.PropertyName == nameof(_textBoxComponentViewModel.CaretIndex))
            {
                CursorPositionChanged();
            }
        }

        protected override void FocusedGridComponent(IGridComponentViewModel component)
        {
            DetachFromPropertyChanged();
            SelectionChanged();
        }

        private void DetachFromPropertyChanged()
        {
            if (_textBoxComponentViewModel == null)
            {
                return;
            }

            _textBoxComponentViewModel.PropertyChanged -= TextBoxComponentViewModelPropertyChanged;
            // Clearing the field makes a second detach a no-op.
            _textBoxComponentViewModel = null;
        }
    }
}
