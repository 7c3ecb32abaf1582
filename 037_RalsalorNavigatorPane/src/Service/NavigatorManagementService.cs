/*
 * Routes printer-dependent questions and operations to per-printer strategy objects, so callers
 * never need to know which printer family they are dealing with. Each method takes a printer id
 * and asks the connectors which one supports it. The first connector that does answers the call
 * and its result is returned unchanged. The marker component actions are the exception: every
 * action that supports the printer is run, not just the first. The two arrays are supplied at
 * construction and are only read afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Models;
using Ralsalor.Core.Views;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.NavigatorPane.Service
{
    /// <summary>
    /// Holds no state of its own besides the two injected arrays, so the same printer id always
    /// reaches the same connector for as long as the arrays stay unchanged.
    /// </summary>
    public class NavigatorManagementService : INavigatorManagementService
    {
        /// <summary>
        /// All actions here are consulted on each refresh, and more than one of them may support
        /// the same printer.
        /// </summary>
        private readonly IMarkerComponentAction[] _markerComponentActions;
        /// <summary>
        /// Order matters: when several connectors report support for one printer id, only the
        /// earliest one in the array is ever used.
        /// </summary>
        private readonly INavigatorConnector[] _connectors;

        /// <summary>
        /// Both arrays are stored by reference as given; each method enumerates them afresh on
        /// every call.
        /// </summary>
        public NavigatorManagementService(
            IMarkerComponentAction[] markerComponentActions,
            INavigatorConnector[] connectors)
        {
            _markerComponentActions = markerComponentActions;
            _connectors = connectors;
        }

        public void PreRefresh(int printerId, IComponentViewModel component)
        {
            // Runs every matching action in array order, so for a printer supported by two actions
            // both PreRefresh calls happen. If none match, nothing runs and no error is raised.
            _markerComponentActions.Where(e => e.IsSupported(printerId))
                .ForEach(e => e.PreRefresh(component));
        }

        public bool CanSaveOnPrinter(int printerId)
        {
            // Enumerable.First throws InvalidOperationException when no connector supports the id,
            // so each lookup in this class below fails the same way for an unknown printer.
            return _connectors.First(e => e.IsSupported(printerId)).CanSaveOnPrinter();
        }

        public int MaxMarkersCountPrinterLimit(int printerId)
        {
            return _connectors.First(e => e.IsSupported(printerId)).MaxMarkersCountPrinterLimit();
        }

        public bool IsDoubleSidePrinter(int printerId)
        {
            // Unlike CanSaveOnPrinter, the printer id is passed on as well, so one connector can
            // answer differently for several printers it supports.
            return _connectors.First(e => e.IsSupported(printerId)).IsDoubleSidePrinter(printerId);
        }

        public bool IsMirrorSideInfoVisible(int printerId, IFrameSettings frameSettings)
        {
            return _connectors.First(e => e.IsSupported(printerId)).IsMirrorSideInfoVisible(printerId, frameSettings);
        }

        public bool IsFrontBackSideInfoVisible(int printerId, IFrameSettings frameSettings)
        {
            // Uses the same connector lookup as the mirror-side check, so both side-info answers
            // for a printer come from one connector.
            return _connectors.First(e => e.IsSupported(printerId))
                .IsFrontBackSideInfoVisible(printerId, frameSettings);
        }

        public string DefaultDocumentTemplate(int printerId, int mediaId, LayoutGridModel layoutGrid, bool autoSizeFont)
        {
            // The id order changes on forwarding: the media id goes first and the printer id
            // second, while this method takes the printer id first.
            return _connectors.First(e => e.IsSupported(printerId))
                .DefaultDocumentTemplate(mediaId, printerId, layoutGrid, autoSizeFont);
        }

        public IList<IEditableGridComponentViewModel> OrderForMoveFocus(
            int printerId,
            IList<IComponentViewModel> componentsViewModel)
        {
            // Returns the connector's list as is; which components end up in it and in what order
            // is decided entirely by the connector.
            return _connectors
                .First(e => e.IsSupported(printerId))
                .OrderForMoveFocus(componentsViewModel);
        }

        public bool IsHidden(int printerId, IGridComponentSettings settings)
        {
            return _connectors.First(e => e.IsSupported(printerId)).IsHidden(settings);
        }

        public ISequenceSelectorMarkerViewModel CreateSequenceSelectorMarkerViewModel(int printerId,
            IMarkerViewModel markerViewModel, int markerHeight)
        {
            return _connectors.First(e => e.IsSupported(printerId))
                .CreateSequenceSelectorMarkerViewModel(markerViewModel, markerHeight);
        }

        public INewDocumentBackstageDataTemplate CreateNewDocumentTemplateSettings(int printerId, IMedia media)
        {
            return _connectors.First(e => e.IsSupported(printerId)).CreateNewDocumentTemplateSettings(printerId, media);
        }

        public bool MultilineTextSupported(int printerId)
        {
            return _connectors.First(e => e.IsSupported(printerId)).MultilineTextSupported();
        }

        public void OnAutoSizeUpdated(int printerId, IMarkerViewModel markerViewModel,
            IMarkerListWithSettings markerListWithSettings)
        {
            // Gives no result; any change to the marker view model or its settings list is made by
            // the connector.
            _connectors.First(e => e.IsSupported(printerId))
                .OnAutoSizeUpdated(printerId, markerViewModel, markerListWithSettings);
        }

        public decimal CalculateDefaultAutoSizeFor(int deviceId, IList<IMarkerViewModel> autoMarkerViewModels)
        {
            // The device id is used both to choose the connector and as the id passed to it, the
            // same way a printer id is used in the other methods.
            return _connectors.First(e => e.IsSupported(deviceId))
                .CalculateDefaultAutoSizeFor(deviceId, autoMarkerViewModels);
        }

        public string GetTextBoxComponentDataTemplate(int printerId)
        {
            return _connectors.First(e => e.IsSupported(printerId)).GetTextBoxComponentDataTemplate();
        }

        public string GetFrameComponentDataTemplate(int printerId)
        {
            return _connectors.First(e => e.IsSupported(printerId)).GetFrameComponentDataTemplate();
        }

        public int GetWidth(int printerId, IMediaDimension dimension, MarkerOrientation orientation)
        {
            return _connectors.First(e => e.IsSupported(printerId)).GetWidth(dimension, orientation);
        }

        public int GetHeight(int printerId, IMediaDimension dimension, MarkerOrientation orientation)
        {
            return _connectors.First(e => e.IsSupported(printerId)).GetHeight(dimension, orientation);
        }

        public bool CanChangeOrientation(int printerId, IMediaDimension dimension)
        {
            return _connectors.First(e => e.IsSupported(printerId)).CanChangeOrientation(printerId, dimension);
        }

        public bool CanChangeRenderingOptions(int printerId)
        {
            // Reads a property of the connector rather than calling a method, so the answer cannot
            // vary with the printer id once the connector is chosen.
            return _connectors.First(e => e.IsSupported(printerId)).CanChangeRenderingOption;
        }

        public void OnMediaSizeChanged(int printerId, IMarkerViewModel markerViewModel)
        {
            _connectors.First(e => e.IsSupported(printerId)).OnMediaSizeChanged(markerViewModel);
        }

        public void UpdateMarkerViewModelForMedia(int printerId, IMarkerViewModel markerViewModel)
        {
            _connectors.First(e => e.IsSupported(printerId)).UpdateMarkerViewModelForMedia(markerViewModel);
        }

        public void UpdateSequenceColumnsCoordinates(int printerId, IMarkerController markerController, ISequenceSelectorMarkerViewModel selectorMarkerViewModel, int area, decimal allAutoSize)
        {
            _connectors.First(e => e.IsSupported(printerId)).UpdateSequenceColumnsCoordinates(markerController, selectorMarkerViewModel, area, allAutoSize);
        }

        public IDocumentSettings DefaultDocumentSettings(int printerId, int mediaId)
        {
            return _connectors.First(e => e.IsSupported(printerId)).DefaultDocumentSettings(mediaId);
        }

        public PrinterChangeModes CanChangePrinter(int sourcePrinter, int targetPrinter)
        {
            // The connector is chosen by the source printer only, so whether a switch is allowed
            // is decided by the printer being left, with the target passed along as data.
            return _connectors.First(e => e.IsSupported(sourcePrinter)).CanChangePrinter(sourcePrinter, targetPrinter);
        }
    }
}
