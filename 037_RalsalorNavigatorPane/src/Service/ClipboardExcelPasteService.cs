/*
 * Pastes spreadsheet data offered in the "csv" clipboard format into the navigator document. It
 * tracks the current navigator view model and the focused editable grid component through
 * aggregator events. A paste decodes the CSV bytes to text and lets the data processor turn it
 * into rows for the document's media and printer. If exactly one cell is present and an editor has
 * focus, that text goes into the editor. Otherwise an undoable excel paste command is published
 * for the whole data set.
 */
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Command;
using Ralsalor.NavigatorPane.ViewModels;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Ralsalor.NavigatorPane.Service
{
    public class ClipboardExcelPasteService : IClipboardPasteService
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IClipboardExcelDataProcessor clipboardExcelDataProcessor;
        private readonly IStandardStringOperationService standardStringOperationService;
        private readonly Func<IExcelPasteCommand> excelPasteCommand;
        /// <summary>
        /// Null when focus moves to a null or non-editable grid component.
        /// </summary>
        private IEditableGridComponentViewModel? focusedView;
        private INavigatorViewModelCore? navigatorViewModelCore;

        private const string csv = "csv";

        public ClipboardExcelPasteService(
            IEventAggregator eventAggregator,
            IClipboardExcelDataProcessor clipboardExcelDataProcessor,
            Func<IExcelPasteCommand> excelPasteCommand,
            IStandardStringOperationService standardStringOperationService)
        {
            this.eventAggregator = eventAggregator;
            this.clipboardExcelDataProcessor = clipboardExcelDataProcessor;
            this.excelPasteCommand = excelPasteCommand;
            this.standardStringOperationService = standardStringOperationService;
            eventAggregator.GetEvent<FocusChangedEvent>().Subscribe(OnFocusChanged);
            eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>().Subscribe(OnViewModelChanged);
        }

        private void OnViewModelChanged(INavigatorViewModelCore navigatorViewModel)
        {
            navigatorViewModelCore = navigatorViewModel;
        }

        private void OnFocusChanged(IGridComponentViewModel e)
        {
            if (e is not IEditableGridComponentViewModel editableGridComponentViewModel)
            {
                focusedView = null;
                return;
            }

            focusedView = editableGridComponentViewModel;
        }

        public bool IsSupported(IDataObjectWrapper dataObject)
        {
            // Checks only that a view model exists and the csv format is present; the content is
            // not inspected here.
            return navigatorViewModelCore != null && dataObject.GetDataPresent(csv);
        }

        public void Paste(IDataObjectWrapper dataObject)
        {
            // Without document media there is nothing to paste into. The null-conditional call
            // also covers a missing view model.
            if (navigatorViewModelCore?.DocumentMedia == null)
            {
                return;
            }

            var media = navigatorViewModelCore.DocumentMedia;
            var deviceId = navigatorViewModelCore.PrinterId;

            var data = dataObject.GetData<MemoryStream>(csv);
            if (data == null)
            {
                return;
            }

            var bytes = data?.ToArray();
            // Encoding.Default uses a code page that depends on the runtime and the system.
            var clipboardText = Encoding.Default.GetString(bytes);
            var clipboardData = clipboardExcelDataProcessor.Process(clipboardText, media.Id, deviceId);

            // Caret mode needs exactly one row holding one front line and no back lines, such as a
            // single copied cell. Without a focused editor, even a single cell goes through the
            // paste command.
            if (focusedView != null && IsCaretPasteMode(clipboardData))
            {
                standardStringOperationService.PasteText(focusedView, clipboardData.Rows[0].FrontLines[0]);
                return;
            }

            var command = excelPasteCommand();
            command.SetFromClipboard(clipboardData);
            // The as-cast leaves ViewModel null when the core view model does not implement
            // INavigatorViewModel.
            command.ViewModel = navigatorViewModelCore as INavigatorViewModel;

            // The paste itself runs through the undo/redo handler, so it can be undone.
            eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
        }

        private static bool IsCaretPasteMode(IClipboardExcelData clipboardData)
        {
            return clipboardData.Rows.Count == 1 &&
                clipboardData.Rows[0].FrontLines.Count == 1 &&
                clipboardData.Rows[0].BackLines.Count == 0;
        }
    }
}
