/*
 * Connects the card printer to the spooling navigator base and adjusts each marker's preview for
 * card media. Non-continuous media get a one-pixel border, portrait-vertical markers are turned
 * 270 degrees, and the label margin is cleared. View models whose media type cannot be reached are
 * left as they are.
 */
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.Spooling.Navigator;
using System.Windows;

namespace Ralsalor.Printing.CardPrinters.Navigator
{
    public class CardPrinterNavigatorConnector : SpoolingPrinterNavigatorConnector
    {
        /// <summary>
        /// The base takes the mediaRepository argument after componentDataSourceService, not in the
        /// order this constructor receives them, so the arguments here must follow the base
        /// signature rather than the parameter list.
        /// </summary>
        public CardPrinterNavigatorConnector(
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

        public override bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.Card;
        }

        public override void UpdateMarkerViewModelForMedia(IMarkerViewModel markerViewModel)
        {
            var mediaType = markerViewModel.Media?.MediaDimension?.MediaType;
            // A null media, media dimension or media type all end here, with no preview property
            // changed.
            if (mediaType == null)
            {
                return;
            }

            // Cards have no vertical placement, so only a portrait-vertical marker is turned.
            markerViewModel.PreviewBorderThickness = mediaType.IsContinous ? 0 : 1;
            markerViewModel.PreviewRotateAngle = markerViewModel.MarkerOrientation == MarkerOrientation.PortraitVertical ? 270 : 0;
            // Any label margin already set on the view model is replaced by zero on every side.
            markerViewModel.PreviewLabelMargin = new Thickness(0);
        }
    }
}
