/*
 * Follows a sheet print on a laser printer. Default settings are read for the document's media and
 * sheet, and the markers list is padded with empty labels up to the chosen start label. The margin
 * service then turns the sheet dimension into a label grid in tenths of a millimetre, and the
 * number of sheets is estimated. A last test checks how the printing service writes the sheet size
 * into a copy of a DevMode buffer. The nested stubs supply the settings, the single media and
 * empty templates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Prism.Events;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.GridReliant.Factories;
using Ralsalor.Printing.LaserPrinters.Factories;
using Ralsalor.Printing.LaserPrinters.Model;
using Ralsalor.Printing.LaserPrinters.Print;
using Ralsalor.Printing.LaserPrinters.Services;
using Ralsalor.Printing.Spooling.Factories;
using Xunit;

namespace Ralsalor.Tests.P014
{
    public class LaserSheetPrintingTests
    {
        /// <summary>
        /// The only master id under which SettingsStore answers default values.
        /// </summary>
        private const string Category = "Ralsalor.Printing.LaserPrinters.Services.PrintSettingsService";

        private readonly Serializer _serializer = new Serializer(new SerializationMappings());
        private readonly SettingsStore _store = new SettingsStore();
        // A4 sheet of 3 x 7 labels of 63.5 x 38.1 mm with 2.5 mm between the columns.
        private readonly PllMediaDimension _sheet = new PllMediaDimension
        {
            Id = 17, Rows = 7, Columns = 3, DetailedWidth = 63.5, DetailedHeight = 38.1, DetailedHeightWithLaminate = 38.1,
            HorizontalSpacer = 2.5, SheetLeftMargin = 72, SheetTopMargin = 151, SheetWidth = 2100, SheetHeight = 2970
        };
        private readonly MarkingDocument _document = new MarkingDocument { DeviceId = PrintersCodes.Laser, MediaId = 3, MarkerTemplate = new MarkerTemplate() };

        [Fact]
        public void SheetJob_StartsAtTheChosenLabel_OnTheSheetsLabelGrid()
        {
            // The key joins media id 3 and sheet id 17; reading back 1.5 below shows the settings
            // were loaded under this key.
            _store.Defaults["3_17"] = _serializer.Serialize(new LaserPrinterStorablePrinterSettings { SheetLeftOffset = 1.5m });
            var manager = new LaserPrinterManager(
                () => new LaserPrintDialogPrinterSettings(new PrintSettingsService(_store, _serializer), new EventAggregator(), null),
                new MediaRepository(new Media(null, _sheet, 0) { Id = 3 }));
            var settings = (LaserPrintDialogPrinterSettings)manager.PrinterSettings(true, _document, 0);
            Assert.Equal(1.5m, settings.SheetLeftOffset);
            // MaxRow is taken from the sheet's 7 rows.
            Assert.Equal(7, settings.MaxRow);
            ((ILaserPrintDialogPrinterSettings)settings).PrintStartRow = 2;
            ((ILaserPrintDialogPrinterSettings)settings).PrintStartColumn = 3;

            var a = new Marker { Id = 1, NumberOfCopies = 2 };
            var b = new Marker { Id = 2, NumberOfCopies = 1 };
            var list = new LabelsSheetToPrintComposer(new EmptyTemplates())
                .CreateMarkersListToPrint(new List<IMarker> { a, b }, _document, _sheet, false, 2, SortingMode.Uncollated, settings).ToList();
            // Row 2, column 3 of 3 columns: 3 + 2 labels stay empty, then the set twice.
            Assert.Equal(new[] { -1, 1, 2, 1, 2 }, list.Select(m => m.Id));
            // The leading empty labels come as one entry with id -1 and 5 copies, not as five
            // separate entries.
            Assert.Equal(5, list[0].NumberOfCopies);

            // The grid in 0.1 mm: labels 635 x 381, 25 between columns, from the sheet margins.
            var margins = new PrinterHardwareMarginService(new IGridDescriptionFactory[]
                { new AcmGridDescriptionFactory(), new PllGridDescriptionFactory(), new PfGridDescriptionFactory() });
            var grid = margins.CalculateGridDescription(_sheet, null);
            Assert.Equal(new[] { 7, 3 }, new[] { grid.Rows, grid.Columns });
            // The third argument is a precision of 6 decimal places for the double comparison.
            Assert.Equal(635, grid.MarkerSize.Width, 6);
            Assert.Equal(381, grid.MarkerSize.Height, 6);
            Assert.Equal(25, grid.MarginSize.Width, 6);
            // The sheet margins are already in tenths of a millimetre and pass through unchanged.
            Assert.Equal(new[] { 72d, 151d }, new[] { grid.Padding.Left, grid.Padding.Top });
            // Three labels and two gaps: 1905 + 50 = 1955.
            Assert.Equal(3 * 635 + 2 * 25, grid.Padding.Width, 6);

            // The summary's sheets: 2 x 11 labels printed twice are 44, on 21 per sheet 3 sheets.
            var markers = new List<IMarker> { new Marker { NumberOfCopies = 11 }, new Marker { NumberOfCopies = 11 } };
            // 44 labels over 21 positions per sheet is 2.1, which is rounded up to whole sheets.
            Assert.Equal(3, new LaserPrinterPrintConnector().CalculateExpectedMediaAmount(_sheet, markers, 2, SortingMode.Collated));
        }

        [Fact]
        public void AcmSheet_GetsItsHeaderInTheGrid_AndNoGapsBetweenLabels()
        {
            // An ACM sheet of 4 rows and 2 columns of 900 x 600 labels, placed below a header.
            var acm = new AcmMediaDimension
            {
                Rows = 4, Columns = 2, MediaWidth = 900, MediaHeight = 600, SheetLeftMargin = 100, SheetTopMargin = 300,
                HeaderLeftMargin = 100, HeaderTopMargin = 50, HeaderWidth = 1800, HeaderHeight = 200
            };
            var grid = new PrinterHardwareMarginService(new IGridDescriptionFactory[] { new PllGridDescriptionFactory(), new AcmGridDescriptionFactory() })
                .InitiateGridDescription(acm);

            Assert.Equal(0, grid.MarginSize.Width);
            Assert.Equal(new[] { 100d, 50d, 1800d, 200d }, new[] { grid.Header.Left, grid.Header.Top, grid.Header.Width, grid.Header.Height });
            // With no gaps, the label area is 2 x 900 wide and 4 x 600 high.
            Assert.Equal(new[] { 1800d, 2400d }, new[] { grid.Padding.Width, grid.Padding.Height });
        }

        [Fact]
        public void DevMode_IsSetToTheSheetSize_OnACopy()
        {
            // AdjustDevMode runs here with all five constructor arguments null.
            var service = new LaserPrintingService(null, null, null, null, null);
            var devMode = new byte[100];
            // Byte 72 holds the flags; 0x02 is set before the call so the test can see what the
            // adjustment leaves there.
            devMode[72] = 0x02;

            var a4 = service.AdjustDevMode(_sheet, devMode);
            // A new array comes back, and the caller's buffer is left untouched.
            Assert.NotSame(devMode, a4);
            // For the 2100 x 2970 sheet, paper code 9 is written at offset 78, the height at
            // offset 80 and the width at offset 82.
            Assert.Equal(9, BitConverter.ToInt16(a4, 78));
            Assert.Equal(2970, BitConverter.ToInt16(a4, 80));
            Assert.Equal(2100, BitConverter.ToInt16(a4, 82));
            // A buffer that is already adjusted is returned as the same array, with no further
            // copy.
            Assert.Same(a4, service.AdjustDevMode(_sheet, a4));

            // No paper code for other sizes: the explicit length and width flags are set instead.
            var letter = service.AdjustDevMode(new PllMediaDimension { SheetWidth = 2159, SheetHeight = 2794 }, devMode);
            Assert.Equal(0, BitConverter.ToInt16(letter, 78));
            // In the copy the flags become 0x0C, replacing the starting 0x02 rather than being
            // added to it.
            Assert.Equal(0x0C, letter[72]);
            // The caller's buffer still keeps its 0x02.
            Assert.Equal(0x02, devMode[72]);
        }

        /// <summary>
        /// Settings manager stub: defaults come only from the Defaults dictionary under Category,
        /// there are never custom values, and saving or resetting does nothing.
        /// </summary>
        private class SettingsStore : IProgramSettingsManager
        {
            public readonly Dictionary<string, string> Defaults = new Dictionary<string, string>();

            public SettingsValue GetDefaultValue(string masterId, string itemId) =>
                masterId == Category && Defaults.TryGetValue(itemId, out var v) ? new SettingsValue(v, true) : null;

            public SettingsValue GetCustomValue(string masterId, string itemId) => null;

            public void ResetToDefault(string masterId, string itemId) { }

            public void SaveValue(string masterId, string itemId, string value) { }
        }

        private class MediaRepository : IMediaRepository
        {
            private readonly IMedia _media;
            public MediaRepository(IMedia media) { _media = media; }
            /// <summary>
            /// Returns the one media only when asked for its id, and null for any other id.
            /// </summary>
            public IMedia GetById(int id) => _media.Id == id ? _media : null;
            public IList<IMedia> GetAll() => new List<IMedia> { _media };
            public IList<IMedia> GetBySupportedPrinterIds(ICollection deviceIds) => GetAll();
            public void Save(IMedia item) { }
            public void Delete(IMedia item) { }
        }

        private class EmptyTemplates : IEmptyTemplateFactory
        {
            /// <summary>
            /// Ignores the template it is given and returns a new empty one.
            /// </summary>
            public IMarkerTemplate CreateEmptyTemplate(IMarkerTemplate markerTemplate) => new MarkerTemplate();
        }
    }
}
