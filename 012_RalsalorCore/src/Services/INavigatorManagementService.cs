/*
 * Printer-id front for navigator behavior. Most members take the same arguments as the
 * INavigatorConnector member of the same name, with a leading printer id added, so each call names
 * the printer whose behavior applies.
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
    public interface INavigatorManagementService
    {
        /// <summary>
        /// Matches PreRefresh on IMarkerComponentAction, which takes no printer id and pairs it
        /// with an IsSupported check by printer id.
        /// </summary>
        void PreRefresh(int printerId, IComponentViewModel component);
        /// <summary>
        /// Unlike the connector's parameterless CanSaveOnPrinter and MaxMarkersCountPrinterLimit,
        /// these take the printer id.
        /// </summary>
        bool CanSaveOnPrinter(int printerId);
        int MaxMarkersCountPrinterLimit(int printerId);
        bool IsDoubleSidePrinter(int printerId);
        bool IsMirrorSideInfoVisible(int printerId, IFrameSettings frameSettings);
        bool IsFrontBackSideInfoVisible(int printerId, IFrameSettings frameSettings);
        /// <summary>
        /// The argument order differs from the connector: here the printer id comes first and then
        /// the media id, while the connector takes the media id and then the device id.
        /// </summary>
        string DefaultDocumentTemplate(int printerId, int mediaId, LayoutGridModel layoutGrid, bool autoSizeFont);
        IList<IEditableGridComponentViewModel> OrderForMoveFocus(int printerId, IList<IComponentViewModel> componentsViewModel);
        bool IsHidden(int printerId, IGridComponentSettings settings);
        /// <summary>
        /// Same as the connector's member, with the printer id placed before the marker view model
        /// and marker height.
        /// </summary>
        ISequenceSelectorMarkerViewModel CreateSequenceSelectorMarkerViewModel(int printerId, IMarkerViewModel markerViewModel, int markerHeight);
        void UpdateMarkerViewModelForMedia(int printerId, IMarkerViewModel markerViewModel);
        void OnMediaSizeChanged(int printerId, IMarkerViewModel markerViewModel);
        /// <summary>
        /// The printer id comes first; the controller, selector view model, area and shared
        /// auto-size follow in the connector's order.
        /// </summary>
        void UpdateSequenceColumnsCoordinates(int printerId, IMarkerController markerController, ISequenceSelectorMarkerViewModel selectorMarkerViewModel, int area, decimal allAutoSize);
        IDocumentSettings DefaultDocumentSettings(int printerId, int mediaId);
        /// <summary>
        /// Takes only the source and target printer ids, exactly as the connector does.
        /// </summary>
        PrinterChangeModes CanChangePrinter(int sourcePrinter, int targetPrinter);
        INewDocumentBackstageDataTemplate CreateNewDocumentTemplateSettings(int printerId, IMedia media);
        bool MultilineTextSupported(int printerId);
        /// <summary>
        /// Already takes a printer id in the connector, so the signature is identical.
        /// </summary>
        void OnAutoSizeUpdated(int printerId, IMarkerViewModel markerViewModel, IMarkerListWithSettings markerListWithSettings);
        /// <summary>
        /// Takes a device id, as the connector does, and no separate printer id.
        /// </summary>
        decimal CalculateDefaultAutoSizeFor(int deviceId, IList<IMarkerViewModel> autoMarkerViewModels);
        string GetTextBoxComponentDataTemplate(int printerId);
        string GetFrameComponentDataTemplate(int printerId);
        int GetWidth(int printerId, IMediaDimension dimension, MarkerOrientation orientation);
        int GetHeight(int printerId, IMediaDimension dimension, MarkerOrientation orientation);
        bool CanChangeOrientation(int printerId, IMediaDimension dimension);
        /// <summary>
        /// Method form of the connector's CanChangeRenderingOption property; note the plural name.
        /// </summary>
        bool CanChangeRenderingOptions(int printerId);
    }
}
