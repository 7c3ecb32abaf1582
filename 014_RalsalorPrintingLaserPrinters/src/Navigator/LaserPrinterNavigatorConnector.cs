/*
 * Connects the laser printer to the marker navigator and reuses the spooling base class for
 * everything except printer matching and preview adjustment. UpdateMarkerViewModelForMedia sets a
 * marker's preview border, rotation and label margin from its media dimension and orientation.
 * When no media type is available, it leaves the view model unchanged.
 */
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.Spooling.Navigator;
using Ralsalor.Domain.Entities.AppSettings;
using System.Windows;

namespace Ralsalor.Printing.LaserPrinters.Navigator
{
    public class LaserPrinterNavigatorConnector : SpoolingPrinterNavigatorConnector
    {
        #region Contructors

        public LaserPrinterNavigatorConnector(
            ISequenceSelectorMarkerFactory sequenceSelectorMarkerFactory,
            IMarkerComponentsPositionCalculator componentsPositionCalculator,
            IMediaRepository mediaRepository,
            IMarkerLayoutSizeService markerLayoutSizeService,
            ITemplateBuilder[] templateBuilders,
            IComponentDataSourceService componentDataSourceService) :
            base(
                sequenceSelectorMarkerFactory,
                componentsPositionCalculator,
                markerLayoutSizeService,
                componentDataSourceService,
                mediaRepository,
                templateBuilders)
        {
        }

        #endregion

        #region Public methods

        public override bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.Laser;
        }

        public override void UpdateMarkerViewModelForMedia(IMarkerViewModel markerViewModel)
        {
            var media = markerViewModel.Media?.MediaDimension;
            var mediaType = media?.MediaType;
            // Stops when the media, its dimension or its type is missing, so the earlier preview
            // values stay as they were.
            if (mediaType == null)
            {
                return;
            }

            // PaperSheet VerticalPlacement - markers are placed vertically inside the sheet
            // PaperSheet Default - markers are placed landscape inside the sheet
            // PaperSheet Default + Rotated - markers are placed landscape and rotated 270°
            var paperSheetImportance = (media as IPaperSheetMediaDimension)?.IsVerticalPlacement == true ? 90 : 0;
            var rotatedImportance = markerViewModel.MarkerOrientation == MarkerOrientation.PortraitVertical ? 270 : 0;

            // Continuous media get no preview border, and all other media get a border of 1.
            markerViewModel.PreviewBorderThickness = mediaType.IsContinous ? 0 : 1;
            // Angles add and wrap at 360; e.g. vertical sheet placement (90) with a
            // PortraitVertical marker (270) gives 0, while either one alone gives 90 or 270.
            markerViewModel.PreviewRotateAngle = (paperSheetImportance + rotatedImportance) % 360;
            markerViewModel.PreviewLabelMargin = new Thickness(0);
        }

        #endregion
    }
}
