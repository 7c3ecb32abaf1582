/*
 * Adapts the grid-reliant navigator connector to the Mk10 and Mk10Dh printers. It decides
 * orientation rules, side-info visibility, auto-size handling, preview geometry, printer switching
 * and new-document settings. Most double-side behaviour branches on IsDoubleSidePrinter, which
 * treats only Mk10Dh as double-sided. Default templates are delegated to the injected marker
 * template generator. Preview angle and margin come from the first media command service that
 * supports the marker's media dimension.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ralsalor.Core.Annotations;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.MkSeriesDevices.Services;
using Ralsalor.Printing.MkSeriesDevices.ViewModel;
using Ralsalor.Rendering.Drawing;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    /// <summary>
    ///     MK series connector implementation.
    /// </summary>
    public class MkDeviceNavigatorConnector : GridReliantNavigatorConnector
    {
        private readonly IMkDeviceMarkerTemplateGenerator _deviceMarkerTemplateGenerator;
        private readonly IMediaCommandService[] _mediaCommandServices;

        public MkDeviceNavigatorConnector([NotNull] IMkDeviceMarkerTemplateGenerator deviceMarkerTemplateGenerator,
                                               [NotNull] ISequenceSelectorMarkerFactory sequenceSelectorMarkerFactory,
                                               [NotNull] IMarkerComponentsPositionCalculator componentsPositionCalculator,
                                               [NotNull] IMediaCommandService[] mediaCommandServices, 
                                               [NotNull] IMarkerLayoutSizeService markerLayoutSizeService, 
                                               [NotNull] IComponentDataSourceService componentDataSourceService)
            : base(sequenceSelectorMarkerFactory, componentsPositionCalculator, markerLayoutSizeService, componentDataSourceService)
        {
            _deviceMarkerTemplateGenerator = deviceMarkerTemplateGenerator;
            _mediaCommandServices = mediaCommandServices;
        }

        #region Public methods

        /// <param name="printerId">
        ///     Printer code
        /// </param>
        /// <param name="dimension">
        ///     Media dimension info
        /// </param>
        /// <returns>
        ///     Flag that indicates whether marker can change orientation or not
        /// </returns>
        public override bool CanChangeOrientation(int printerId, IMediaDimension dimension)
        {
            // Any single condition blocks reorientation: a double-side printer, continuous media,
            // a forced-layout or Cm dimension, or a dimension code starting with "CLEAN".
            return !IsDoubleSidePrinter(printerId) && !dimension.MediaType.IsContinous 
                && !(dimension is IForcedLayoutMediaDimension) && !(dimension is ICmMediaDimension) 
                && !dimension.Code.StartsWith("CLEAN");
        }

        /// <param name="printerId">
        ///     Printer code
        /// </param>
        /// <returns>
        ///     Flag that indicates whether connector is supported of given printer or not
        /// </returns>
        public override bool IsSupported(int printerId)
        {
            // Only the two MK codes are accepted; every other printer falls to other connectors.
            return printerId == Core.PrintersCodes.Mk10 || printerId == Core.PrintersCodes.Mk10Dh;
        }

        /// <param name="printerId">
        ///     Printer code
        /// </param>
        /// <param name="frameSettings">
        ///     Frame settings for current marker
        /// </param>
        /// <returns>
        ///     Flag that indicates whether MirrorSide info is visible on for current frameset or not
        /// </returns>
        public override bool IsMirrorSideInfoVisible(int printerId, IFrameSettings frameSettings)
        {
            // This is the complement of IsFrontBackSideInfoVisible on a double-side printer:
            // exactly one of the two is true there, and neither is true on Mk10.
            return IsDoubleSidePrinter(printerId) && !(frameSettings is IDoubleSideFrameSettings);
        }

        /// <param name="printerId">
        ///     Printer code
        /// </param>
        /// <param name="frameSettings">
        ///     Frame settings for current marker
        /// </param>
        /// <returns>
        ///     Flag that indicates whether FrontBackSide info is visible on for current frameset or not
        /// </returns>
        public override bool IsFrontBackSideInfoVisible(int printerId, IFrameSettings frameSettings)
        {
            return IsDoubleSidePrinter(printerId) && frameSettings is IDoubleSideFrameSettings;
        }

        public override void OnAutoSizeUpdated(int printerId, IMarkerViewModel markerViewModel, IMarkerListWithSettings markerListWithSettings)
        {
            var autoSize = markerListWithSettings.AutoSize;

            // A refresh happens only on the double-side printer, with a nonzero auto size, for an
            // auto marker whose width divided by 12 differs from it. For example, width 120 gives
            // 10, so an auto size of 10 skips the refresh and 12 triggers it.
            if (IsDoubleSidePrinter(printerId) && autoSize != 0 && markerViewModel.IsAuto && (decimal)markerViewModel.Width / 12m != autoSize)
            {
                // Get selected markers
                var selectedMarkers = markerListWithSettings.SelectedMarkerControllers;

                // Without a selection list the marker is left unrefreshed.
                if (selectedMarkers == null)
                {
                    return;
                }

                // The refresh is told whether this view model belongs to one of the selected
                // marker controllers.
                markerViewModel.Refresh(selectedMarkers.Any(x => x.ViewModel == markerViewModel));
            }
        }

        /// <returns>
        ///     Return the default AutoSize value for the specified list of markers.
        /// </returns>
        public override decimal CalculateDefaultAutoSizeFor(int deviceId, IList<IMarkerViewModel> autoMarkerViewModels)
        {
            if (IsDoubleSidePrinter(deviceId))
            {
                // This returns the longest marker length, e.g. lengths 30 and 45 give 45. The
                // count check keeps Max from throwing on an empty list and yields zero instead.
                return autoMarkerViewModels.Count > 0 ? autoMarkerViewModels.Max(x => x.Marker.LengthInMillimeters) : decimal.Zero;
            }

            // Single-side printers get no default auto size.
            return decimal.Zero;
        }

        public override void UpdateMarkerViewModelForMedia(IMarkerViewModel markerViewModel)
        {
            var mediaDimension = markerViewModel.Media?.MediaDimension;
            var mediaType = mediaDimension?.MediaType;

            // If the media, its dimension or its media type is missing, the view model is left
            // unchanged.
            if (mediaType == null)
            {
                return;
            }

            // Continuous media is previewed without a border, and all other media with a one-unit
            // border.
            markerViewModel.PreviewBorderThickness = mediaType.IsContinous ? 0 : 1;
            var service = _mediaCommandServices.FirstOrDefault(x => x.IsSupported(mediaDimension));

            // Every media type with a type must have a matching command service; otherwise a
            // NotSupportedException naming the type code is thrown.
            if (service == null)
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                                                              "Not supported media type code. MediaTypeCode:{0}",
                                                              mediaType.Code));
            }

            // Vertical markers subtract 90 from the service's angle, e.g. a service angle of 90
            // becomes 0 and 0 becomes -90.
            var printerOrientation = markerViewModel.MarkerOrientation == Ralsalor.Core.MarkerComponents.MarkerOrientation.Vertical ? -90 : 0;
            markerViewModel.PreviewRotateAngle = service.GetPreviewRotateAngle(mediaDimension) + printerOrientation;
            markerViewModel.PreviewLabelMargin = service.GetPreviewLabelMargin(mediaDimension, markerViewModel.Scale);
        }

        public override PrinterChangeModes CanChangePrinter(int sourcePrinter, int targetPrinter)
        {
            // Switching is available only when the target is an MK printer and is the same
            // printer, so Mk10 to Mk10Dh returns None.
            return IsSupported(targetPrinter) && sourcePrinter == targetPrinter
                ? PrinterChangeModes.Available
                : PrinterChangeModes.None;
        }

        public override INewDocumentBackstageDataTemplate CreateNewDocumentTemplateSettings(int printerId, IMedia media)
        {
            // Pfl media gets no template selector, so null is returned. Null media falls through
            // and still gets the selector view model.
            if (media?.MediaDimension is IPflMediaDimension)
            {
                return null;
            }

            // The selector is told whether the printer is double-sided.
            return new MkServicesDocumentTemplateSelectorViewModel(IsDoubleSidePrinter(printerId));
        }

        public override string DefaultDocumentTemplate(int mediaId, int deviceId, LayoutGridModel layoutGrid, bool autoSizeFont)
        {
            return _deviceMarkerTemplateGenerator.CreateDefaultTemplate(mediaId, deviceId, layoutGrid, autoSizeFont);
        }

        public override bool IsDoubleSidePrinter(int printerId)
        {
            return PrintersCodes.Mk10Dh == printerId;
        }

        #endregion
    }
}
