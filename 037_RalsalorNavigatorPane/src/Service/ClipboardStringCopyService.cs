/*
 * Copies the selected text of the focused editable grid component through the standard string
 * operation service. Focus is tracked through FocusChangedEvent, and IsSupported requires a model
 * and a non-empty selection.
 */
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.NavigatorPane.Service
{
    public class ClipboardStringCopyService : IClipboardCopyService
    {
        private readonly IStandardStringOperationService standardStringOperationService;
        private IEditableGridComponentViewModel? focusedView;

        public ClipboardStringCopyService(
            IEventAggregator eventAggregator,
            IStandardStringOperationService standardStringOperationService)
        {
            this.standardStringOperationService = standardStringOperationService;
            eventAggregator.GetEvent<FocusChangedEvent>().Subscribe(OnFocusChanged);
        }

        private void OnFocusChanged(IGridComponentViewModel e)
        {
            var editableGridComponentViewModel = e as IEditableGridComponentViewModel;
            if (editableGridComponentViewModel == null)
            {
                focusedView = null;
                return;
            }

            focusedView = editableGridComponentViewModel;
        }

        public bool IsSupported()
        {
            // A null Selection makes the lifted comparison false, just as an empty one does.
            return focusedView?.Model != null && focusedView.Selection?.Length > 0;
        }

        public void Copy()
        {
            // Only focus is checked here; the selection is not re-checked before copying.
            if (focusedView == null)
            {
                return;
            }
            standardStringOperationService.CopyText(focusedView);
        }
    }
}
