/*
 * Turns markers into Zebra printer commands for PLT media, where labels sit in columns across a
 * sheet or roll. Initialize takes ColumnsCount and clears the counters, and AddMarkerCommand is
 * then called per marker, with counters persisting between calls so one frame can span several
 * markers. A frame opens with the template command at column slot 0 and closes with a print
 * quantity of 1 and an end-frame command when a row fills, on a first-only label, or in
 * EndDocument for a last partial row. Columns step along the left offset, and cable labels get an
 * extra fixed top offset.
 */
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

namespace Ralsalor.Printing.ZebraSeriesDevices.Services.MediaPrintCommandServices
{
    public class PltMediaPrinterCommandBuilder : MediaPrinterCommandBuilderBase, IZebraPrinterCommandBuilder
    {
        public PltMediaPrinterCommandBuilder(IMarkerListComposer[] markerListComposers, IPrinterCommandsService printerCommandsService, IPrinterNativeCommandsService printerNativeCommandsService)
        {
            _markerListComposers = markerListComposers;
            _printerCommandsService = printerCommandsService;
            _printerNativeCommandsService = printerNativeCommandsService;
        }

        public bool IsSupported(IMediaDimension mediaDimension, int printerId) =>
            printerId == PrintersCodes.Zebra && mediaDimension is IPltMediaDimension;

        /// <summary>
        /// Must run before each document, since counters and the first-only flag otherwise survive
        /// from the last job; a ColumnsCount of 0 makes every later modulo throw
        /// DivideByZeroException.
        /// </summary>
        public void Initialize(IMediaDimension mediaDimension)
        {
            _pageColumns = ((IPltMediaDimension) mediaDimension).ColumnsCount;
            _firstOnlyPrinted = false;
            _printedLabelCount = 0;
            _rollLabelCount = 0;
        }

        /// <summary>
        /// Appends one label per marker copy in successive column slots and returns only this
        /// call's bytes; a row left partly filled stays open for the next marker or for
        /// EndDocument.
        /// </summary>
        public byte[] AddMarkerCommand(IMarker marker, IList<IMarkerData> markerData, IMedia media, TemplateResult templateResult, IPrintSettings printSettings, INavigatorMediaSettings navigatorMediaSettings)
        {
            var packet = new List<byte>();

            // After a first-only label has been printed, later markers add no bytes.
            if (_firstOnlyPrinted)
            {
                return packet.ToArray();
            }

            var components = templateResult.Components;
            var dimension = templateResult.GridDimension;
            _rollLabelCount %= _pageColumns;
            // Single throws unless the template has exactly one frame component.
            var frame = components.OfType<IFrameSettings>().Single();
            var printerSettings = printSettings.PrinterSettings;
            var resolution = printerSettings.Resolution;

            var pltDimension = (IPltMediaDimension) media.MediaDimension;

            // Only multiples of 360 count as unrotated; any other angle swaps the frame margins
            // below.
            var isLayoutRotationNone = navigatorMediaSettings.LayoutRotationAngle % 360 == 0;

            var marginLeftPx = isLayoutRotationNone ? frame.MarginLeftInMm * resolution.DotsPerMillimeter : frame.MarginTopInMm * resolution.DotsPerMillimeter;
            var marginTopPx = isLayoutRotationNone ? frame.MarginTopInMm * resolution.DotsPerMillimeter : frame.MarginLeftInMm * resolution.DotsPerMillimeter;

            var mediaHeightPx = (int) (pltDimension.MediaHeight * resolution.DotsPerMillimeter / 10);
            var mediaWidthPx = pltDimension.MediaWidth * resolution.DotsPerMillimeter / 10;
            // LabelOffsetX is the gap between columns and, unlike the media width and height, is
            // not divided by 10 before conversion to dots.
            var spacingColumnsPx = (decimal) pltDimension.LabelOffsetX * resolution.DotsPerMillimeter;

            // The top offset is the same for every column slot; only the left offset steps per
            // column.
            var rotatedMarginTopPx = marginTopPx;

            // Cable labels shift every label down by LabelOffsetY plus LabelMarginY, converted to
            // dots.
            if (pltDimension.IsCableLabel)
            {
                rotatedMarginTopPx += (decimal) (pltDimension.LabelOffsetY + pltDimension.LabelMarginY) * resolution.DotsPerMillimeter;
            }

            for (var i = 0; i < marker.NumberOfCopies; i++)
            {
                // With 4 columns, successive copies get slots 0, 1, 2, 3, 0, continuing from
                // earlier markers; slot 0 starts a frame with the template command.
                _rollLabelCount = _printedLabelCount++ % _pageColumns;
                if (_rollLabelCount == 0)
                {
                    packet.AddRange(templateResult.Command);
                }

                // With mediaWidthPx 200 and spacingColumnsPx 24, slot 3 lies 3 × 224 = 672 dots
                // right of the frame's left margin.
                var rotatedMarginLeftPx = marginLeftPx + _rollLabelCount * (mediaWidthPx + spacingColumnsPx);

                // Because the margins were already swapped for a rotated layout, both branches
                // pass the frame's top margin first and its left margin second.
                var rotatedMargin = isLayoutRotationNone
                    ? new Margin((int) marginTopPx, (int) marginLeftPx)
                    : new Margin((int) marginLeftPx, (int) marginTopPx);

                // The offset passes the top value first and the column-stepped left value second,
                // the same order as the base margin.
                var rotatedOffsetMargin = new Margin((int) rotatedMarginTopPx, (int) rotatedMarginLeftPx);

                // A frame width of 0 selects dynamic flow for the label content.
                var isDynamicFlow = frame.Width == 0;

                var rotatedPrintSettings = new ZebraSeriesPrintMediaSettings(
                    mediaHeightPx,
                    rotatedMargin,
                    rotatedOffsetMargin,
                    printerSettings, navigatorMediaSettings, isDynamicFlow);

                packet.AddRange(_printerCommandsService.CreateLabelContent(
                    markerData,
                    components,
                    dimension,
                    rotatedPrintSettings,
                    media));

                // First-only ends the frame right after the first label, whatever column it
                // filled.
                if (printSettings.FirstOnly)
                {
                    _firstOnlyPrinted = true;
                    packet.AddRange(_printerNativeCommandsService.SetPrintQuantity(1));
                    packet.AddRange(_printerNativeCommandsService.EndFrame());
                    return packet.ToArray();
                }

                // The count is already incremented, so this fires after the last column of a row,
                // for example after the fourth label with 4 columns.
                if (_printedLabelCount % _pageColumns == 0)
                {
                    packet.AddRange(_printerNativeCommandsService.SetPrintQuantity(1));
                    packet.AddRange(_printerNativeCommandsService.EndFrame());
                }
            }

            return packet.ToArray();
        }

        public IEnumerable<IMarker> CreateMarkersListToPrint(IList<IMarker> fromDocument, IMarkingDocument markingDocument, IPrintSettings printSettings, IMediaDimension dimension)
        {
            // The first composer that accepts the dimension is used; if none does, the result is
            // null.
            var composer = _markerListComposers.FirstOrDefault(x => x.IsSupported(dimension));

            return composer?.CreateMarkersListToPrint(fromDocument, markingDocument, dimension, printSettings.FirstOnly, printSettings.Copies, printSettings.SortingMode, printSettings.PrinterSettings);
        }

        public byte[] AddHeader(IZebraPrintDialogPrinterSettings settings, IMediaDimension mediaDimension)
        {
            var mediaTracking = DetermineSensor(mediaDimension);

            // PLT media always sends a label top value of 0, whatever the sensor.
            return _printerCommandsService.CreateHeaderCommand(
                settings,
                mediaTracking,
                false,
                0);
        }

        public byte[] EndDocument(IMediaDimension mediaDimension, int markersCount)
        {
            var pltDimension = (IPltMediaDimension) mediaDimension;
            // Full rows were closed in AddMarkerCommand; markersCount must match the labels
            // actually emitted for a partial last row to be closed here.
            if (markersCount % pltDimension.ColumnsCount == 0)
            {
                return new byte[] { };
            }

            var packet = new List<byte>();
            packet.AddRange(_printerNativeCommandsService.SetPrintQuantity(1));
            packet.AddRange(_printerNativeCommandsService.EndFrame());

            return packet.ToArray();
        }

        private readonly IMarkerListComposer[] _markerListComposers;

        private readonly IPrinterCommandsService _printerCommandsService;

        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;

        /// <summary>
        /// Set by a first-only label; blocks all later output until Initialize clears it.
        /// </summary>
        private bool _firstOnlyPrinted;

        /// <summary>
        /// ColumnsCount of the PLT dimension; the modulus for slots and row ends.
        /// </summary>
        private int _pageColumns = 1;

        /// <summary>
        /// Labels emitted since Initialize, counted across all markers.
        /// </summary>
        private int _printedLabelCount;

        /// <summary>
        /// Column slot of the label being placed, from 0 to one less than the column count.
        /// </summary>
        private int _rollLabelCount;
    }
}
