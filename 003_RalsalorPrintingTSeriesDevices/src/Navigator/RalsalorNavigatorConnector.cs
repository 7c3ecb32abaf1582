/*
 * Answers the editor's questions for T-series printers: which printers it covers, which editing
 * features they allow, and what to create or compute when documents, media or printers change.
 * Most members return fixed values, so behaviour for these devices is settled here rather than by
 * marker settings. Default documents come from three built-in JSON layouts picked by grid row
 * count, and default document settings come from the injected service. Focus order and sequence
 * column placement are derived from the component view models a marker already holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.ViewModel;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.Printing.TSeriesDevices.Navigator
{
    public class RalsalorNavigatorConnector : INavigatorConnector
    {
        public const string ConnectorKey = nameof(RalsalorNavigatorConnector);

        private readonly ISequenceSelectorMarkerFactory _sequenceSelectorMarkerFactory;
        private readonly IDefaultDocumentSettingsService _defaultDocumentSettingsService;

        /// <summary>
        /// Each template is a JSON array: a frame settings entry followed by one, two or three text
        /// box entries, one per row; the three-row layout sets a smaller FontSize.
        /// </summary>
        private const string oneLineTemplate = "[{\"$type\":\"Ralsalor.NavigatorPane.ViewModels.MarkerComponents.FrameSettings, Ralsalor.NavigatorPane\",\"FrameType\":0,\"MarginMode\":0,\"Width\":0,\"Left\":2,\"Alignment\":1},{\"$type\":\"Ralsalor.NavigatorPane.ViewModels.MarkerComponents.TextBoxSettings, Ralsalor.NavigatorPane\",\"Id\":\"0b4dfba9-ffe2-49a6-b1d2-c1e585670bc0\",\"FontSize\":3,\"FontWidth\":0,\"Spacing\":1,\"Alignment\":1,\"Orientation\":0,\"MarginMode\":0}]";
        private const string twoLineTemplate = "[{\"$type\":\"Ralsalor.NavigatorPane.ViewModels.MarkerComponents.FrameSettings, Ralsalor.NavigatorPane\",\"FrameType\":0,\"MarginMode\":0,\"Width\":0,\"Left\":2,\"Alignment\":1},{\"$type\":\"Ralsalor.NavigatorPane.ViewModels.MarkerComponents.TextBoxSettings, Ralsalor.NavigatorPane\",\"Id\":\"0b4dfba9-ffe2-49a6-b1d2-c1e585670bc0\",\"FontSize\":3,\"FontWidth\":0,\"Spacing\":1,\"Alignment\":1,\"Orientation\":0,\"MarginMode\":0},{\"$type\":\"Ralsalor.NavigatorPane.ViewModels.MarkerComponents.TextBoxSettings, Ralsalor.NavigatorPane\",\"Id\":\"3f4dcf9c-ce0f-4a2c-a474-85f35f17d7b6\",\"FontSize\":3,\"FontWidth\":0,\"Spacing\":1,\"Alignment\":1,\"Orientation\":0,\"MarginMode\":0}]";
        private const string threeLineTemplate = "[{\"$type\":\"Ralsalor.NavigatorPane.ViewModels.MarkerComponents.FrameSettings, Ralsalor.NavigatorPane\",\"FrameType\":0,\"MarginMode\":0,\"Width\":0,\"Left\":2,\"Alignment\":1},{\"$type\":\"Ralsalor.NavigatorPane.ViewModels.MarkerComponents.TextBoxSettings, Ralsalor.NavigatorPane\",\"Id\":\"0b4dfba9-ffe2-49a6-b1d2-c1e585670bc0\",\"FontSize\":1.3,\"FontWidth\":0,\"Spacing\":1,\"Alignment\":1,\"Orientation\":0,\"MarginMode\":0},{\"$type\":\"Ralsalor.NavigatorPane.ViewModels.MarkerComponents.TextBoxSettings, Ralsalor.NavigatorPane\",\"Id\":\"3f4dcf9c-ce0f-4a2c-a474-85f35f17d7b6\",\"FontSize\":1.3,\"FontWidth\":0,\"Spacing\":1,\"Alignment\":1,\"Orientation\":0,\"MarginMode\":0},{\"$type\":\"Ralsalor.NavigatorPane.ViewModels.MarkerComponents.TextBoxSettings, Ralsalor.NavigatorPane\",\"Id\":\"2e97868c-f8de-4349-b8c4-11be97ad6fea\",\"FontSize\":1.3,\"FontWidth\":0,\"Spacing\":1,\"Alignment\":1,\"Orientation\":0,\"MarginMode\":0}]";
        public RalsalorNavigatorConnector(ISequenceSelectorMarkerFactory sequenceSelectorMarkerFactory, IDefaultDocumentSettingsService defaultDocumentSettingsService)
		{
            _sequenceSelectorMarkerFactory = sequenceSelectorMarkerFactory;
            _defaultDocumentSettingsService = defaultDocumentSettingsService;
        }

        public bool IsSupported(int printerId)
        {
            // Covers exactly the printer ids PrintersCodes classifies as T-series;
            // CanChangePrinter uses this check for its target.
            return PrintersCodes.IsTSeriesPrinter(printerId);
        }

        public bool CanSaveOnPrinter()
        {
            return true;
        }

        public int MaxMarkersCountPrinterLimit()
        {
            // Fixed cap of 999 markers, whatever the printer or media.
            return 999;
        }

        public bool IsMirrorSideInfoVisible(int printerId, IFrameSettings frameSettings)
        {
            return false;
        }

        public bool IsFrontBackSideInfoVisible(int printerId, IFrameSettings frameSettings)
        {
            return false;
        }

        public string DefaultDocumentTemplate(int mediaId, int deviceId, LayoutGridModel layoutGrid, bool autoSizeFont)
        {
            // Only the row count matters; media, device and auto size are ignored. Any count other
            // than 2 or 3, including 0 or more than 3, gets the one-line template.
            switch (layoutGrid.Rows)
            {
                case 2:
                    return twoLineTemplate;
                case 3:
                    return threeLineTemplate;
                default:
                    return oneLineTemplate;
            }
        }

        public IList<IEditableGridComponentViewModel> OrderForMoveFocus(IList<IComponentViewModel> componentsViewModel)
        {
            // Hidden components are skipped and the rest sorted in reading order, by Top and then
            // by Left within a row; OrderBy is stable, so equal positions keep their list order.
            return componentsViewModel.OfType<IEditableGridComponentViewModel>()
                .Where(x => !x.IsHidden)
                .OrderBy(x => x.Top)
                .ThenBy(x => x.Left).ToList();

        }

        public bool IsHidden(IGridComponentSettings settings)
        {
            return false;
        }

        public void OnMediaSizeChanged(IMarkerViewModel markerViewModel)
        {
            // Refreshes first, then runs the media update, which in this class does nothing.
            markerViewModel.Refresh(false);
            UpdateMarkerViewModelForMedia(markerViewModel);
        }

        public void OnAutoSizeUpdated(int printerId, IMarkerViewModel markerViewModel, IMarkerListWithSettings markerListWithSettings)
        {
            // empty: because default value of auto size is not relevant for m10 and m20
        }

        public decimal CalculateDefaultAutoSizeFor(int deviceId, IList<IMarkerViewModel> autoMarkerViewModels)
        {
            // Auto size is not computed for these devices; 0 is returned for any input.
            return 0;
        }

        public void UpdateMarkerViewModelForMedia(IMarkerViewModel markerViewModel)
        {
            // empty: because changes for media are dependent on placeholders and not marker settings
        }

        public ISequenceSelectorMarkerViewModel CreateSequenceSelectorMarkerViewModel(IMarkerViewModel markerViewModel, int markerHeight)
        {
            // Marker orientation is always Normal, matching CanChangeOrientation returning false;
            // the height comes from the caller rather than from the marker view model.
            var viewModel = _sequenceSelectorMarkerFactory.CreateSequenceSelectorMarkerViewModel(markerWidth: markerViewModel.Width, markerHeight: markerHeight, markerBackground: markerViewModel.Background, mediaGeometry: markerViewModel.MediaShape, foregroundColor: markerViewModel.Foreground, markerOrientation: MarkerOrientation.Normal);

            // Template editing is enabled on every selector created here.
            viewModel.EditTemplateAllowed = true;

            return viewModel;
        }

        public void UpdateSequenceColumnsCoordinates(IMarkerController markerController, ISequenceSelectorMarkerViewModel sequenceSelectorMarkerViewModel, int area, decimal allAutoSize)
        {
            // Keeps the selector's width in step with the marker before the columns are placed.
            sequenceSelectorMarkerViewModel.MarkerWidth = markerController.ViewModel.Width;

            var dataColumns = sequenceSelectorMarkerViewModel.SequenceTargetCells;
            var textBoxComponents = markerController.ViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>().ToList();

            // Pairs columns and text boxes by position: column i takes the size and position of
            // the i-th text box, so the marker needs at least as many text boxes as there are
            // columns, or the list indexer throws.
            for (var componentIndex = 0; componentIndex < dataColumns.Count(); componentIndex++)
            {
                var textComponent = textBoxComponents[componentIndex];

                // The area value is passed unchanged to every column.
                dataColumns[componentIndex].SetColumnCoordinates(textComponent.Width, textComponent.Height, textComponent.Top, textComponent.Left, area);
            }
        }

        /// <summary>
        /// Default document settings for media.
        /// </summary>
        public IDocumentSettings DefaultDocumentSettings(int mediaId)
        {
            return _defaultDocumentSettingsService.CreateFor(mediaId);
        }

        public PrinterChangeModes CanChangePrinter(int sourcePrinter, int targetPrinter)
        {
            // The source printer is not consulted. Moving to any T-series printer keeps
            // everything, moving to PrintersCodes.Mk10 keeps all but the size, and any other
            // target is refused.
            if (IsSupported(targetPrinter)) return PrinterChangeModes.SupportingAll;
            if (targetPrinter == PrintersCodes.Mk10) return PrinterChangeModes.NotSupportingSize;
            return PrinterChangeModes.NotSupported;
        }

        public INewDocumentBackstageDataTemplate CreateNewDocumentTemplateSettings(int printerId, IMedia media)
        {
            // Creates a new selector view model on each call; the printer and media are not used.
            return new RalsalorDocumentTemplateSelectorViewModel();
        }

        public bool MultilineTextSupported()
        {
            // Multi-line text is reported as unsupported for these printers.
            return false;
        }

        public string GetTextBoxComponentDataTemplate()
        {
            // The same template name is returned on every call, as GetFrameComponentDataTemplate
            // also does.
            return "TextBoxTemplate";
        }

        public string GetFrameComponentDataTemplate()
        {
            return "FrameBoxTemplate";
        }

        public int GetWidth(IMediaDimension dimension, MarkerOrientation orientation)
        {
            // Orientation is ignored: width and height come straight from the media dimension,
            // since orientation cannot change on these printers.
            return dimension.MediaWidth;
        }

        public int GetHeight(IMediaDimension dimension, MarkerOrientation orientation)
        {
            return dimension.MediaHeight;
        }

        public bool CanChangeOrientation(int printerId, IMediaDimension dimension)
        {
            return false;
        }

        /// <summary>
        /// Rendering options, orientation changes and double-sided printing are all fixed off for
        /// this connector.
        /// </summary>
        public bool CanChangeRenderingOption => false;
        public bool IsDoubleSidePrinter(int printerId)
        {
            return false;
        }

    }
}
