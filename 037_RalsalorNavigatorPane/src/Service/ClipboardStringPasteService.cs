/*
 * Pastes plain clipboard text into the focused editable grid component through the standard string
 * operation service. Focus is tracked through FocusChangedEvent, and without an editable component
 * nothing is supported. Data that also carries the csv format is declined, so spreadsheet pastes
 * are left to the csv-based service.
 */
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System;
using Ralsalor.Core.Services;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.NavigatorPane.Service
{
    public class ClipboardStringPasteService : IClipboardPasteService
    {
        private const string DataObjectStringType = "System.String";
        private const string UnicodeTextType = "UnicodeText";
        /// <summary>
        /// The same format name that ClipboardExcelPasteService accepts.
        /// </summary>
        private const string csv = "csv";
        private readonly IStandardStringOperationService standardStringOperationService;
        private IEditableGridComponentViewModel? focusedView;

        public ClipboardStringPasteService(IEventAggregator eventAggregator,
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

        public bool IsSupported(IDataObjectWrapper dataObject)
        {
            if (focusedView == null)
            {
                return false;
            }

            var isText = dataObject.GetDataPresent(UnicodeTextType);
            var isExcel = dataObject.GetDataPresent(csv);
            // Unicode text that also has a csv representation is declined here.
            return isText && !isExcel;
        }

        public void Paste(IDataObjectWrapper dataObject)
        {
            if (focusedView == null)
            {
                return;
            }

            // Prefers the System.String format and falls back to UnicodeText, although IsSupported
            // checked only for UnicodeText.
            var clipboardText = dataObject.GetDataPresent(DataObjectStringType)
                ? dataObject.GetData<string>(DataObjectStringType)
                : dataObject.GetData<string>(UnicodeTextType);

            // Null or empty text leaves the editor unchanged.
            if (string.IsNullOrEmpty(clipboardText))
            {
                return;
            }

            standardStringOperationService.PasteText(focusedView, clipboardText);
        }
    }
}
