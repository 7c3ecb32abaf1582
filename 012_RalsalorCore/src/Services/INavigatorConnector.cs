/*
 * Per-printer navigator behavior, chosen through IsSupported for a printer id. It answers
 * capability questions: saving on the printer, the marker count limit, multiline text, orientation
 * and rendering option changes, and double-sided printing. It also supplies defaults for new
 * documents and their templates, adapts marker view models to media and auto-size changes, and
 * works out marker width, height and the sequence selector layout.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.Core.Services
{
    public interface INavigatorConnector
    {
        bool IsSupported(int printerId);
        /// <summary>
        /// These two take no printer id, unlike their counterparts in INavigatorManagementService,
        /// which take one.
        /// </summary>
        bool CanSaveOnPrinter();
        int MaxMarkersCountPrinterLimit();
        bool IsMirrorSideInfoVisible(int printerId, IFrameSettings frameSettings);
        bool IsFrontBackSideInfoVisible(int printerId, IFrameSettings frameSettings);
        /// <summary>
        /// Builds the default template string from the media id, then the device id, the layout
        /// grid and whether font auto-size is on; the management service takes the printer id first
        /// instead.
        /// </summary>
        string DefaultDocumentTemplate(int mediaId, int deviceId, LayoutGridModel layoutGrid, bool autoSizeFont);
        /// <summary>
        /// Returns the editable components among the given component view models in focus-move
        /// order; the result narrows IComponentViewModel to IEditableGridComponentViewModel.
        /// </summary>
        IList<IEditableGridComponentViewModel> OrderForMoveFocus(IList<IComponentViewModel> componentsViewModel);
        bool IsHidden(IGridComponentSettings settings);
        void UpdateMarkerViewModelForMedia(IMarkerViewModel markerViewModel);
        void OnMediaSizeChanged(IMarkerViewModel markerViewModel);
        void OnAutoSizeUpdated(int printerId, IMarkerViewModel markerViewModel, IMarkerListWithSettings markerListWithSettings);
        decimal CalculateDefaultAutoSizeFor(int deviceId, IList<IMarkerViewModel> autoMarkerViewModels);
        ISequenceSelectorMarkerViewModel CreateSequenceSelectorMarkerViewModel(IMarkerViewModel markerViewModel, int markerHeight);
        /// <summary>
        /// Takes the marker controller, the selector view model, an area and a decimal auto-size
        /// shared by all markers.
        /// </summary>
        void UpdateSequenceColumnsCoordinates(IMarkerController markerController, ISequenceSelectorMarkerViewModel sequenceSelectorMarkerViewModel, int area, decimal allAutoSize);
        IDocumentSettings DefaultDocumentSettings(int mediaId);
        /// <summary>
        /// Answers for a source and a target printer id with a PrinterChangeModes value:
        /// unavailable, available or transform required.
        /// </summary>
        PrinterChangeModes CanChangePrinter(int sourcePrinter, int targetPrinter);
        INewDocumentBackstageDataTemplate CreateNewDocumentTemplateSettings(int printerId, IMedia media);
        bool MultilineTextSupported();
        string GetTextBoxComponentDataTemplate();
        string GetFrameComponentDataTemplate();
        /// <summary>
        /// Width and height depend on the orientation as well as on the media dimension.
        /// </summary>
        int GetWidth(IMediaDimension dimension, MarkerOrientation orientation);
        int GetHeight(IMediaDimension dimension, MarkerOrientation orientation);
        bool CanChangeOrientation(int printerId, IMediaDimension dimension);
        /// <summary>
        /// A property here, while the management service has a method, CanChangeRenderingOptions,
        /// that takes a printer id.
        /// </summary>
        bool CanChangeRenderingOption { get; }
        bool IsDoubleSidePrinter(int printerId);
    }
}
