/*
 * Produces the Zebra printer byte commands for media whose dimension implements
 * IItgMediaDimension. AddHeader writes a header that carries a negative offset taken from that
 * dimension, and AddMarkerCommand renders each marker into a framed label with a quantity.
 * CreateMarkersListToPrint gives the marker list to the first composer that accepts the dimension,
 * and EndDocument contributes no bytes. headerSent is the only state kept between calls: a
 * first-only job sets it, it silences later markers, and Initialize resets it for the next job.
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
    
    public class ItgMediaPrinterCommandBuilder : MediaPrinterCommandBuilderBase, IZebraPrinterCommandBuilder
    {
        /// <summary>
        /// Order matters: only the first composer whose IsSupported accepts the dimension is used.
        /// </summary>
        private readonly IMarkerListComposer[] markerListComposers;
        private readonly IPrinterCommandsService printerCommandsService;
        private readonly IPrinterNativeCommandsService printerNativeCommandsService;

        /// <summary>
        /// Becomes true after the single label of a first-only job, and stays true until Initialize
        /// runs.
        /// </summary>
        private bool headerSent = false;

        public ItgMediaPrinterCommandBuilder(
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
            // Both checks must pass; ITG media on another printer id is not supported.
            return printerId == PrintersCodes.Zebra && mediaDimension is IItgMediaDimension;
        }

        public void Initialize(IMediaDimension mediaDimension)
        {
            // Without this reset, a reused builder stays silent after any earlier first-only job.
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

            // Once the first-only label has gone out, later markers produce an empty array.
            if (this.headerSent)
            {
                return markerLabelContent.ToArray();
            }

            var settings = templateResult.Components;
            var gridDimension = templateResult.GridDimension;
            // Throws InvalidOperationException unless the template has exactly one frame
            // component.
            var frameComponent = settings.OfType<IFrameSettings>().Single();
            var printerSettings = printSettings.PrinterSettings;
            var resolution = printerSettings.Resolution;

            // Only angles that are exact multiples of 360 (0, 360, -360) are horizontal. C# keeps
            // the sign of %, so -90 gives -90, not 270.
            var isLabelHorizontal = navigatorMediaSettings.LayoutRotationAngle % 360 == 0;
            var offsetVertical = isLabelHorizontal
                                     ? frameComponent.MarginLeftInMm * resolution.DotsPerMillimeter
                                     : frameComponent.MarginTopInMm * resolution.DotsPerMillimeter;
            var offsetHorizontal = isLabelHorizontal
                                       ? frameComponent.MarginTopInMm * resolution.DotsPerMillimeter
                                       : frameComponent.MarginLeftInMm * resolution.DotsPerMillimeter;

            // The cast throws InvalidCastException if the media's dimension is not ITG. For
            // example, a MediaHeight of 250 at 12 dots/mm gives 250 * 12 / 10 = 300 dots.
            var printMediaSize =
                (int)(((IItgMediaDimension)media.MediaDimension).MediaHeight * resolution.DotsPerMillimeter / 10);

            // The template command bytes lead the output, before the label content.
            markerLabelContent.AddRange(templateResult.Command);

            // Both orientations give the same pair. Horizontal uses (offsetHorizontal,
            // offsetVertical) = (top, left), and rotated uses (offsetVertical, offsetHorizontal),
            // which is also (top, left). Both margins are therefore identical.
            var verticalMargin = isLabelHorizontal
                                     ? new Margin((int)offsetHorizontal, (int)offsetVertical)
                                     : new Margin((int)offsetVertical, (int)offsetHorizontal);

            var horizontalMargin = isLabelHorizontal
                                       ? new Margin((int)offsetHorizontal, (int)offsetVertical)
                                       : new Margin((int)offsetVertical, (int)offsetHorizontal);

            // The width flag is always false for this media, whatever the frame width is.
            var printMediaSettings = new ZebraSeriesPrintMediaSettings(
                printMediaSize,
                verticalMargin,
                horizontalMargin,
                printerSettings,
                navigatorMediaSettings,
                false);

            markerLabelContent.AddRange(
                this.printerCommandsService.CreateLabelContent(markerData, settings, gridDimension, printMediaSettings, media));

            // First-only prints a quantity of 1, ignores NumberOfCopies, and latches headerSent.
            if (printSettings.FirstOnly)
            {
                this.headerSent = true;
                markerLabelContent.AddRange(this.printerNativeCommandsService.SetPrintQuantity(1));
                markerLabelContent.AddRange(this.printerNativeCommandsService.EndFrame());
                return markerLabelContent.ToArray();
            }

            // Otherwise the marker's own copy count sets the quantity, and EndFrame closes the
            // label.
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
            // Yields null when no composer supports the dimension, rather than an empty list.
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
            // The cast throws InvalidCastException for a non-ITG dimension. The offset is negated
            // and then lowered by a further 0.5, so an Offset of 2 gives -2.5.
            var printMediaOffset = -(decimal)((IItgMediaDimension)mediaDimension).Offset - 0.5m;
            var sensor = DetermineSensor(mediaDimension);
            return this.printerCommandsService.CreateHeaderCommand(
                settings,
                sensor,
                true,
                printMediaOffset);
        }

        public byte[] EndDocument(IMediaDimension mediaDimension, int markersCount)
        {
            // No trailer bytes follow the markers.
            return new byte[0];
        }
    }
}
