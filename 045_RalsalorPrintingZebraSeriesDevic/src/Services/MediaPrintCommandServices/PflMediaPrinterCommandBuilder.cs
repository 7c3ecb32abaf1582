/*
 * Builds Zebra printer byte commands for media whose dimension implements IPflMediaDimension.
 * AddHeader sends a header with the dimension's OffsetY negated, and AddMarkerCommand turns each
 * marker into template bytes, label content, a print quantity and a frame end.
 * CreateMarkersListToPrint delegates to the first matching composer, and EndDocument returns
 * nothing. The headerSent flag carries across calls, so a first-only job suppresses every label
 * after its first until Initialize is called again.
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

    public class PflMediaPrinterCommandBuilder : MediaPrinterCommandBuilderBase, IZebraPrinterCommandBuilder
    {
        /// <summary>
        /// Searched in array order, and the first composer that supports the dimension builds the
        /// marker list.
        /// </summary>
        private readonly IMarkerListComposer[] markerListComposers;
        private readonly IPrinterCommandsService printerCommandsService;
        private readonly IPrinterNativeCommandsService printerNativeCommandsService;

        /// <summary>
        /// Latched by a first-only label. While it is set, AddMarkerCommand emits nothing.
        /// </summary>
        private bool headerSent = false;

        public PflMediaPrinterCommandBuilder(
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
            // The dimension must implement IPflMediaDimension and the printer id must be the Zebra
            // code.
            return printerId == PrintersCodes.Zebra && mediaDimension is IPflMediaDimension;
        }

        public void Initialize(IMediaDimension mediaDimension)
        {
            // Clears the first-only latch so a reused builder prints again.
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

            // A first-only job has already printed, so this marker adds zero bytes.
            if (this.headerSent)
            {
                return markerLabelContent.ToArray();
            }

            var settings = templateResult.Components;
            var gridDimension = templateResult.GridDimension;
            // Single throws InvalidOperationException if the frame component is missing or
            // repeated.
            var frameComponent = settings.OfType<IFrameSettings>().Single();
            var printerSettings = printSettings.PrinterSettings;
            var resolution = printerSettings.Resolution;

            // Horizontal only when the angle is 0 modulo 360. For example, 360 is horizontal and
            // 270 is not.
            var isLabelHorizontal = navigatorMediaSettings.LayoutRotationAngle % 360 == 0;
            // At 12 dots/mm with left 1 mm and top 2 mm, a horizontal label gives offsetVertical
            // 12 and offsetHorizontal 24, and a rotated one gives 24 and 12.
            var offsetVertical = isLabelHorizontal
                                     ? frameComponent.MarginLeftInMm * resolution.DotsPerMillimeter
                                     : frameComponent.MarginTopInMm * resolution.DotsPerMillimeter;
            var offsetHorizontal = isLabelHorizontal
                                       ? frameComponent.MarginTopInMm * resolution.DotsPerMillimeter
                                       : frameComponent.MarginLeftInMm * resolution.DotsPerMillimeter;

            // Throws InvalidCastException if the media's dimension is not PFL. A height of 400 at
            // 8 dots/mm gives 320 dots, with any fraction dropped by the int cast.
            var printMediaSize =
                (int)(((IPflMediaDimension)media.MediaDimension).MediaHeight * resolution.DotsPerMillimeter / 10);

            // The template's command bytes are written before the label content.
            markerLabelContent.AddRange(templateResult.Command);

            // Each orientation works out to (top, left) in dots, so verticalMargin and
            // horizontalMargin always match.
            var verticalMargin = isLabelHorizontal
                                     ? new Margin((int)offsetHorizontal, (int)offsetVertical)
                                     : new Margin((int)offsetVertical, (int)offsetHorizontal);

            var horizontalMargin = isLabelHorizontal
                                       ? new Margin((int)offsetHorizontal, (int)offsetVertical)
                                       : new Margin((int)offsetVertical, (int)offsetHorizontal);

            // The width flag is fixed at false for PFL media.
            var printMediaSettings = new ZebraSeriesPrintMediaSettings(
                printMediaSize,
                verticalMargin,
                horizontalMargin,
                printerSettings,
                navigatorMediaSettings,
                false);

            markerLabelContent.AddRange(
                this.printerCommandsService.CreateLabelContent(markerData, settings, gridDimension, printMediaSettings, media));

            // First-only forces a quantity of 1 and sets headerSent, so later markers return empty
            // arrays.
            if (printSettings.FirstOnly)
            {
                this.headerSent = true;
                markerLabelContent.AddRange(this.printerNativeCommandsService.SetPrintQuantity(1));
                markerLabelContent.AddRange(this.printerNativeCommandsService.EndFrame());
                return markerLabelContent.ToArray();
            }

            // For normal jobs the quantity is the marker's NumberOfCopies, followed by EndFrame.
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
            // Because of ?., the result is null when no composer supports the dimension.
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
            // Only OffsetY is used, negated, so an OffsetY of 3 gives -3. A non-PFL dimension
            // makes the cast throw InvalidCastException.
            var printMediaOffset = -(decimal)((IPflMediaDimension)mediaDimension).OffsetY;
            var sensor = DetermineSensor(mediaDimension);
            return this.printerCommandsService.CreateHeaderCommand(
                settings,
                sensor,
                true,
                printMediaOffset);
        }

        public byte[] EndDocument(IMediaDimension mediaDimension, int markersCount)
        {
            // No trailer bytes are appended after the markers.
            return new byte[0];
        }
    }
}
