/*
 * Turns markers into Zebra printer commands for PLN media, where several labels sit side by side
 * on one roll row. Initialize sets the column count and clears the counters, and AddMarkerCommand
 * is then called per marker. Counters persist between those calls, so one printer frame can hold
 * labels from different markers. Each frame opens with the template command when the column slot
 * returns to 0 and closes with a print quantity of 1 and an end-frame command once a row is full.
 * EndDocument closes a last partial row, and FirstOnly stops output after a single label.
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
    public class PlnMediaPrinterCommandBuilder : MediaPrinterCommandBuilderBase, IZebraPrinterCommandBuilder
    {
        public PlnMediaPrinterCommandBuilder(IMarkerListComposer[] markerListComposers, IPrinterCommandsService printerCommandsService, IPrinterNativeCommandsService printerNativeCommandsService)
        {
            _markerListComposers = markerListComposers;
            _printerCommandsService = printerCommandsService;
            _printerNativeCommandsService = printerNativeCommandsService;
        }

        public bool IsSupported(IMediaDimension mediaDimension, int printerId) =>
            printerId == PrintersCodes.Zebra && mediaDimension is IPlnMediaDimension;

        /// <summary>
        /// Must run before each document, because the counters and the first-only flag otherwise
        /// carry over from the previous job; zero Columns makes the later modulo operations throw
        /// DivideByZeroException.
        /// </summary>
        public void Initialize(IMediaDimension mediaDimension)
        {
            _pageColumns = ((IPlnMediaDimension) mediaDimension).Columns;
            _firstOnlyPrinted = false;
            _printedLabelCount = 0;
            _rollLabelCount = 0;
        }

        /// <summary>
        /// Appends one label per copy of the marker, placing each in the next column slot, and
        /// returns only the bytes for this call, which may leave a frame open for the next marker.
        /// </summary>
        public byte[] AddMarkerCommand(IMarker marker, IList<IMarkerData> markerData, IMedia media, TemplateResult templateResult, IPrintSettings printSettings, INavigatorMediaSettings navigatorMediaSettings)
        {
            var packet = new List<byte>();

            // Once a first-only job has printed its label, every later marker adds nothing.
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

            // Only angles that are multiples of 360 count as unrotated; 90, 180 and 270 all take
            // the swapped branch.
            var isLayoutRotationNone = navigatorMediaSettings.LayoutRotationAngle % 360 == 0;

            // In a rotated layout the frame's left and top margins trade places.
            var marginLeftPx = isLayoutRotationNone ? frame.MarginLeftInMm * resolution.DotsPerMillimeter : frame.MarginTopInMm * resolution.DotsPerMillimeter;
            var marginTopPx = isLayoutRotationNone ? frame.MarginTopInMm * resolution.DotsPerMillimeter : frame.MarginLeftInMm * resolution.DotsPerMillimeter;

            var plnDimension = (IPlnMediaDimension) media.MediaDimension;
            var mediaHeightPx = (int) (plnDimension.MediaHeight * resolution.DotsPerMillimeter / 10);
            var mediaWidthPx = plnDimension.MediaWidth * resolution.DotsPerMillimeter / 10;
            // Unlike the media width and height, the spacer is not divided by 10 before conversion
            // to dots.
            var spacingColumnsPx = plnDimension.ColumnSpacer * resolution.DotsPerMillimeter;

            for (var i = 0; i < marker.NumberOfCopies; i++)
            {
                // With 3 columns and a fresh count, copies get slots 0, 1, 2, 0 and so on; slot 0
                // begins a new frame with the template command.
                _rollLabelCount = _printedLabelCount++ % _pageColumns;
                if (_rollLabelCount == 0)
                {
                    packet.AddRange(templateResult.Command);
                }

                var rotatedMarginLeftPx = marginTopPx;
                // Columns advance along the top offset: with mediaWidthPx 200 and spacingColumnsPx
                // 16, slot 2 adds 2 × 216 = 432 dots.
                var rotatedMarginTopPx = marginLeftPx + _rollLabelCount * (mediaWidthPx + spacingColumnsPx);

                // Because marginLeftPx and marginTopPx are already swapped when rotated, both
                // branches pass the frame's top margin first and its left margin second.
                var rotatedMargin = isLayoutRotationNone
                    ? new Margin((int) marginTopPx, (int) marginLeftPx)
                    : new Margin((int) marginLeftPx, (int) marginTopPx);

                var rotatedOffsetMargin = new Margin((int) rotatedMarginLeftPx, (int) rotatedMarginTopPx);

                // A frame width of 0 switches the label content to dynamic flow.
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

                // First-only closes the frame after the very first label, whatever the column
                // slot, and returns.
                if (printSettings.FirstOnly)
                {
                    _firstOnlyPrinted = true;
                    packet.AddRange(_printerNativeCommandsService.SetPrintQuantity(1));
                    packet.AddRange(_printerNativeCommandsService.EndFrame());
                    return packet.ToArray();
                }

                // The count was incremented above, so this is true after the last slot of a row,
                // for example after the third label with 3 columns.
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
            // The first composer that supports the dimension wins; with none, the result is null.
            var composer = _markerListComposers.FirstOrDefault(x => x.IsSupported(dimension));

            return composer?.CreateMarkersListToPrint(fromDocument, markingDocument, dimension, printSettings.FirstOnly, printSettings.Copies, printSettings.SortingMode, printSettings.PrinterSettings);
        }

        public byte[] AddHeader(IZebraPrintDialogPrinterSettings settings, IMediaDimension mediaDimension)
        {
            var mediaTracking = DetermineSensor(mediaDimension);
            // A sensor Id of 4 sets the label top value to 3; any other sensor uses 0.
            var labelTop = mediaDimension.Sensor.Id == 4 ? 3 : 0;

            return _printerCommandsService.CreateHeaderCommand(
                settings,
                mediaTracking,
                false,
                labelTop);
        }

        public byte[] EndDocument(IMediaDimension mediaDimension, int markersCount)
        {
            var plnDimension = (IPlnMediaDimension) mediaDimension;
            // A row closes inside AddMarkerCommand when it fills, so only a remainder needs
            // closing here, and markersCount must equal the labels emitted for that remainder to
            // be seen.
            if (markersCount % plnDimension.Columns == 0)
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
        /// Set after a first-only label so later AddMarkerCommand calls emit nothing until
        /// Initialize.
        /// </summary>
        private bool _firstOnlyPrinted;

        /// <summary>
        /// Column count from the PLN dimension; the modulus for every slot calculation.
        /// </summary>
        private int _pageColumns = 1;

        /// <summary>
        /// Labels emitted since Initialize, across all markers.
        /// </summary>
        private int _printedLabelCount;

        /// <summary>
        /// Column slot of the label being placed, from 0 to one less than the column count.
        /// </summary>
        private int _rollLabelCount;
    }
}
