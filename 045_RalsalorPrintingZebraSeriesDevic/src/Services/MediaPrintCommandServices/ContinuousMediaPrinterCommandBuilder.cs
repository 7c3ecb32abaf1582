/*
 * Builds the Zebra printer byte commands for continuous media, and is picked through IsSupported
 * when the printer id is the Zebra code and the media type reports continuous. AddHeader gives the
 * header bytes, AddMarkerCommand gives one framed label per marker, and EndDocument adds nothing.
 * CreateMarkersListToPrint hands list building to the first composer that accepts the dimension.
 * The only shared state is headerSent, which stops output after a first-only label; Initialize
 * clears it before the instance is reused.
 */
namespace Ralsalor.Printing.ZebraSeriesDevices.Services.MediaPrintCommandServices
{
    using System.Collections.Generic;
    using System.Linq;
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;
    using Ralsalor.Common.Models;
    using Ralsalor.Core;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.Services;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Domain.Entities.AppSettings;
    using Ralsalor.Printing.GridReliant.Navigator;
    using Ralsalor.Printing.GridReliant.Services;
    using Ralsalor.Printing.GridReliant.Thermo.Services;
    using Ralsalor.Printing.ZebraSeriesDevices.Model;

    public class ContinuousMediaPrinterCommandBuilder : MediaPrinterCommandBuilderBase, IZebraPrinterCommandBuilder
    {
        /// <summary>
        /// CreateMarkersListToPrint searches these in array order, and the first one that accepts
        /// the dimension wins.
        /// </summary>
        private readonly IMarkerListComposer[] markerListComposers;
        private readonly IPrinterCommandsService printerCommandsService;
        private readonly IPrinterNativeCommandsService printerNativeCommandsService;

        /// <summary>
        /// Set only once a first-only label has been written. While it is true, AddMarkerCommand
        /// returns an empty array. Only Initialize clears it.
        /// </summary>
        private bool headerSent = false;

        public ContinuousMediaPrinterCommandBuilder(
            IMarkerListComposer[] markerListComposers,
            IPrinterCommandsService printerCommandsService,
            IPrinterNativeCommandsService printerNativeCommandsService)
        {
            this.markerListComposers = markerListComposers;
            this.printerCommandsService = printerCommandsService;
            this.printerNativeCommandsService = printerNativeCommandsService;
        }

        public bool IsSupported(IMediaDimension mediaDimension, int printerId)
        {
            return printerId == PrintersCodes.Zebra && mediaDimension.MediaType.IsContinous;
        }

        public void Initialize(IMediaDimension mediaDimension)
        {
            // Call this before each job on a reused instance, or a finished first-only job leaves
            // every later label empty.
            this.headerSent = false;
        }

        public byte[] AddMarkerCommand(
            IMarker marker,
            IList<IMarkerData> markerData,
            IMedia media,
            TemplateResult templateResult,
            IPrintSettings printSettings,
            INavigatorMediaSettings navigatorMediaSettings)
        {
            var markerLabelContent = new List<byte>();

            // After a first-only label, each further marker yields zero bytes, so the job prints
            // exactly one label.
            if (this.headerSent)
            {
                return markerLabelContent.ToArray();
            }

            var settings = templateResult.Components;
            var gridDimension = templateResult.GridDimension;
            // Single throws InvalidOperationException when the template has no frame component or
            // has more than one.
            var frameComponent = settings.OfType<IFrameSettings>().Single();
            var printerSettings = printSettings.PrinterSettings;
            var resolution = printerSettings.Resolution;

            // Rotations of 0, 360 and -360 count as horizontal. 90, 180 and -90 do not, because C#
            // % keeps the sign and gives 0 only for exact multiples.
            var isLabelHorizontal = navigatorMediaSettings.LayoutRotationAngle % 360 == 0;
            // The left and top margins swap roles with orientation. At 8 dots/mm with left 2 mm
            // and top 3 mm, a horizontal label gets offsetVertical 16 and offsetHorizontal 24, and
            // a rotated one gets 24 and 16.
            var offsetVertical = isLabelHorizontal
                                     ? frameComponent.MarginLeftInMm * resolution.DotsPerMillimeter
                                     : frameComponent.MarginTopInMm * resolution.DotsPerMillimeter;
            var offsetHorizontal = isLabelHorizontal
                                       ? frameComponent.MarginTopInMm * resolution.DotsPerMillimeter
                                       : frameComponent.MarginLeftInMm * resolution.DotsPerMillimeter;

            // As in the sleeve builders, the height in tenths of a millimetre is divided by 10. For
            // example, 500 at 8 dots/mm gives 400 dots.
            var printMediaSize = (int)(media.MediaDimension.MediaHeight * resolution.DotsPerMillimeter / 10);

            // The template's own command bytes come first, before the label content, quantity and
            // frame end.
            markerLabelContent.AddRange(templateResult.Command);

            // The int casts drop any fraction of a dot. For a horizontal label verticalMargin
            // holds (top, left) and horizontalMargin holds (left, top); rotation swaps both.
            var verticalMargin = new Margin((int)offsetHorizontal, (int)offsetVertical);
            var horizontalMargin = new Margin((int)offsetVertical, (int)offsetHorizontal);

            // A frame width of 0 turns this flag on for the media settings.
            var shouldSetWidth = frameComponent.Width == 0;


            var printMediaSettings = new ZebraSeriesPrintMediaSettings(
                printMediaSize,
                verticalMargin,
                horizontalMargin,
                printerSettings,
                navigatorMediaSettings,
                shouldSetWidth);

            markerLabelContent.AddRange(
                this.printerCommandsService.CreateLabelContent(markerData, settings, gridDimension, printMediaSettings, media));

            // A first-only job prints one copy whatever the marker's NumberOfCopies is, and it
            // latches headerSent so later markers add nothing.
            if (printSettings.FirstOnly)
            {
                this.headerSent = true;
                markerLabelContent.AddRange(this.printerNativeCommandsService.SetPrintQuantity(1));
                markerLabelContent.AddRange(this.printerNativeCommandsService.EndFrame());
                return markerLabelContent.ToArray();
            }

            markerLabelContent.AddRange(this.printerNativeCommandsService.SetPrintQuantity(marker.NumberOfCopies));
            markerLabelContent.AddRange(this.printerNativeCommandsService.EndFrame());
            return markerLabelContent.ToArray();
        }

        public IEnumerable<IMarker> CreateMarkersListToPrint(
            IList<IMarker> fromDocument,
            IMarkingDocument markingDocument,
            IPrintSettings printSettings,
            IMediaDimension dimension)
        {
            // Because of the ?. operator, this returns null rather than an empty sequence when no
            // composer supports the dimension.
            return
                this.markerListComposers.FirstOrDefault(x => x.IsSupported(dimension))?
                    .CreateMarkersListToPrint(
                        fromDocument,
                        markingDocument,
                        dimension,
                        printSettings.FirstOnly,
                        printSettings.Copies,
                        printSettings.SortingMode,
                        printSettings.PrinterSettings);
        }

        public byte[] AddHeader(IZebraPrintDialogPrinterSettings settings, IMediaDimension mediaDimension)
        {
            // The header gets false and a zero offset here.
            var sensor = DetermineSensor(mediaDimension);
            return this.printerCommandsService.CreateHeaderCommand(
                settings,
                sensor,
                false,
                0);
        }

        public byte[] EndDocument(IMediaDimension mediaDimension, int markersCount)
        {
            // Nothing follows the last marker, so an empty array is returned.
            return new byte[0];
        }
    }
}
