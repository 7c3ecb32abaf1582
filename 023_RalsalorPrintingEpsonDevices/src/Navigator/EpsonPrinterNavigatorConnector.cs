/*
 * Adapts the grid-reliant navigator connector to the Epson printer. Printer checks answer true
 * only for PrintersCodes.Epson, mirror and front/back side info stay hidden, and auto size is not
 * used. Default document templates come from the injected template builders, chosen by the media
 * loaded from the media repository.
 */
using Norbeza.Core.Components;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Models;
using Norbeza.Core.Components.Models.Ralsalor;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Ribbon;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Ralsalor.Printing.EpsonDevices.Navigator
{
    public class EpsonPrinterNavigatorConnector : GridReliantNavigatorConnector
    {
        /// <summary>
        /// Zero thickness, used as the preview label margin in UpdateMarkerViewModelForMedia.
        /// </summary>
        private static readonly Thickness OutlineLabelMargin = new Thickness(0);

        private readonly IMediaRepository mediaRepository;
        private readonly ITemplateBuilder[] templateBuilders;

        public EpsonPrinterNavigatorConnector(
            ISequenceSelectorMarkerFactory sequenceSelectorMarkerFactory, IMarkerComponentsPositionCalculator componentsPositionCalculator,
            IMediaRepository mediaRepository,
            IMarkerLayoutSizeService markerLayoutSizeService, ITemplateBuilder[] templateBuilders,
            IComponentDataSourceService componentDataSourceService)
            : base(
                sequenceSelectorMarkerFactory, componentsPositionCalculator, markerLayoutSizeService, componentDataSourceService)
        {
            this.mediaRepository = mediaRepository;
            this.templateBuilders = templateBuilders;
        }

        /// <summary>
        /// Orientation can be changed for every media on this printer.
        /// </summary>
        public override bool CanChangeOrientation(int printerId, IMediaDimension dimension)
        {
            return true;
        }

        public override bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.Epson;
        }

        public override void UpdateMarkerViewModelForMedia(IMarkerViewModel markerViewModel)
        {
            markerViewModel.PreviewBorderThickness = 1;
            // Only an orientation whose numeric value is 270 rotates the preview; 90 or 180, for
            // example, gives 0.
            markerViewModel.PreviewRotateAngle = ((int) markerViewModel.MarkerOrientation) == 270 ? 270 : 0;
            markerViewModel.PreviewLabelMargin = OutlineLabelMargin;
        }

        public override bool IsMirrorSideInfoVisible(int printerId, IFrameSettings frameSettings)
        {
            return false;
        }

        public override bool IsFrontBackSideInfoVisible(int printerId, IFrameSettings frameSettings)
        {
            return false;
        }

        public override string DefaultDocumentTemplate(
            int mediaId, int deviceId, LayoutGridModel layoutGrid, bool autoSizeFont)
        {
            var media = mediaRepository.GetById(mediaId);

            // Takes the first builder whose IsSupported accepts the media and returns null when
            // none does; false is passed as the font auto size flag whatever autoSizeFont says.
            return templateBuilders.FirstOrDefault(e => e.IsSupported(media))?.BuildTemplate(
                media, deviceId, layoutGrid, false);
        }

        public override decimal CalculateDefaultAutoSizeFor(int deviceId, IList<IMarkerViewModel> autoMarkerViewModels)
        {
            // Auto size is not used for this printer, so the default size is always 0 and
            // OnAutoSizeUpdated below does nothing.
            return 0;
        }

        public override PrinterChangeModes CanChangePrinter(int sourcePrinter, int targetPrinter)
        {
            // Switching is offered only between two Epson printers: both Epson gives
            // ChangeToMarker, any other pair gives NoChange.
            if (IsSupported(targetPrinter) && IsSupported(sourcePrinter))
            {
                return PrinterChangeModes.ChangeToMarker;
            }

            return PrinterChangeModes.NoChange;
        }

        public override INewDocumentBackstageDataTemplate CreateNewDocumentTemplateSettings(int printerId, IMedia media)
        {
            return new GridReliantDocumentTemplateSelectorViewModel(false);
        }

        public override void OnAutoSizeUpdated(int printerId, IMarkerViewModel markerViewModel, IMarkerListWithSettings markerListWithSettings)
        {
        }
    }
}
