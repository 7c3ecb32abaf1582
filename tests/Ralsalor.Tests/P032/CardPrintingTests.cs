/*
 * Exercises card printing end to end. Printer settings for card media are read from and written to
 * an in-memory settings store through PrintSettingsService. The composer pads the marker list with
 * empty slots before the chosen start position, and the PFC grid is derived from the card's
 * dimensions. The number of cards is counted both by the print connector and by the print summary.
 * The shared _card has 2 rows and 3 columns, so six markers fit on each card. SettingsStore keeps
 * defaults and custom values in two dictionaries, so a test can see what Finish saved.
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
using Ralsalor.Printing.CardPrinters.Factories;
using Ralsalor.Printing.CardPrinters.Models;
using Ralsalor.Printing.CardPrinters.Print;
using Ralsalor.Printing.CardPrinters.Services;
using Ralsalor.Printing.CardPrinters.ViewModels;
using Ralsalor.Printing.GridReliant.Factories;
using Xunit;

namespace Ralsalor.Tests.P032
{
    public class CardPrintingTests
    {
        /// <summary>
        /// Settings are looked up under this master id; SettingsStore answers null for any other
        /// id, as if nothing were stored.
        /// </summary>
        private const string Category = "Ralsalor.Printing.CardPrinters.Services.PrintSettingsService";

        private readonly Serializer _serializer = new Serializer(new SerializationMappings());
        private readonly SettingsStore _store = new SettingsStore();
        /// <summary>
        /// A 2 by 3 card: six slots of 250 by 120. The spacers 1.5 and 2 become the margins of 15
        /// and 20 that the grid test expects.
        /// </summary>
        private readonly PfcMediaDimension _card = new PfcMediaDimension
        {
            Id = 17, Rows = 2, Columns = 3, MediaWidth = 250, MediaHeight = 120, CardWidth = 860, CardHeight = 540,
            CardLeftMargin = 30, CardTopMargin = 40, HorizontalSpacer = 1.5, VerticalSpacer = 2,
            HeaderLeftMargin = 10, HeaderTopMargin = 5, HeaderWidth = 600, HeaderHeight = 80
        };
        private readonly CardPrinterManager _manager;
        /// <summary>
        /// DeviceId Card and MediaId 3 match the media built in the constructor, so PrinterSettings
        /// finds the PFC card dimension.
        /// </summary>
        private readonly MarkingDocument _document = new MarkingDocument { DeviceId = PrintersCodes.Card, MediaId = 3, MarkerTemplate = new MarkerTemplate() };

        public CardPrintingTests()
        {
            // Default settings with a left offset of 1.5 and page numbering on; the first test
            // reads both back through PrinterSettings.
            _store.Defaults["5_17"] = _serializer.Serialize(new CardPrinterStorablePrinterSettings { CardLeftOffset = 1.5m, IncludePageNumber = true });
            var media = new Media(null, _card, 0) { Id = 3 };
            // The factory builds a new settings object on each call, but all of them read the same
            // _store. So the second read in the offsets test sees what the earlier Finish saved.
            _manager = new CardPrinterManager(
                () => new CardPrintDialogPrinterSettings(new PrintSettingsService(_store, _serializer), new EventAggregator(), null),
                new MediaRepository(media));
        }

        [Fact]
        public void CardJob_StartPositionIsPaddedWithEmptySlotsInTheCardsFillOrder()
        {
            var settings = (ICardPrintDialogPrinterSettings)_manager.PrinterSettings(true, _document, 0);
            Assert.True(settings.IncludePageNumber);
            Assert.Equal(1.5m, settings.CardLeftOffset);
            // Row 2, column 2 is the start position the padding below is derived from.
            settings.PrintStartRow = 2;
            settings.PrintStartColumn = 2;

            var composer = new LabelsCardToPrintComposer(new EmptyTemplates());
            var a = new Marker { Id = 1, NumberOfCopies = 1 };
            var b = new Marker { Id = 2, NumberOfCopies = 2 };
            // Marker a has one copy and b has two.
            var list = composer.CreateMarkersListToPrint(new List<IMarker> { a, b }, _document, _card, false, 2, SortingMode.Collated, settings).ToList();

            // Row placement on 3 columns: row 2, column 2 leaves 3 + 1 slots empty.
            Assert.Equal(new[] { -1, 1, 1, 2, 2 }, list.Select(m => m.Id));
            Assert.Equal(4, list[0].NumberOfCopies);

            // Column placement on 2 rows: column 2, row 2 leaves 2 + 1 slots empty.
            _card.IsColumnPlacement = true;
            // With column placement and the fourth argument true, only the leading padding and
            // first marker are checked.
            var first = composer.CreateMarkersListToPrint(new List<IMarker> { a, b }, _document, _card, true, 2, SortingMode.Uncollated, settings).ToList();
            Assert.Equal(new[] { -1, 1 }, first.Select(m => m.Id));
            Assert.Equal(3, first[0].NumberOfCopies);
        }

        [Fact]
        public void ChangedOffsetsAreStoredOnFinish_AndReadBackAsCustom()
        {
            var settings = (CardPrintDialogPrinterSettings)_manager.PrinterSettings(true, _document, 0);
            // Nothing has changed yet, so reset is disabled and Finish stores no custom value.
            Assert.False(settings.ResetToDefault.CanExecute());
            settings.Finish(5, 17);
            Assert.Empty(_store.Custom);

            // Changing an offset makes Finish save a custom value, which the next settings object
            // reads in place of the default.
            settings.CardTopOffset = -2m;
            settings.Finish(5, 17);

            var again = (CardPrintDialogPrinterSettings)_manager.PrinterSettings(true, _document, 0);
            Assert.Equal(-2m, again.CardTopOffset);
            // A stored custom value is what enables reset.
            Assert.True(again.ResetToDefault.CanExecute());
        }

        [Fact]
        public void NonCardMediaHasNoCardSettings()
        {
            // The settings factory throws if it is called, so the NotSupportedException must come
            // from the manager rejecting the plain MediaDimension before it builds any settings.
            var manager = new CardPrinterManager(() => throw new InvalidOperationException(), new MediaRepository(new Media(null, new MediaDimension(), 0) { Id = 3 }));
            Assert.Throws<NotSupportedException>(() => manager.PrinterSettings(true, _document, 0));
        }

        [Fact]
        public void PfcGridPlacesMarkersAtTheCardMarginsWithSpacersInTenthsOfMillimetre()
        {
            var factory = new PfcGridDescriptionFactory();
            // A card dimension that is not a PfcMediaDimension is not supported by this factory.
            Assert.False(factory.IsSupported(new PlainCardDimension()));
            var grid = factory.CreateFor(_card);

            // Margins are the spacers times ten: 1.5 gives 15 and 2 gives 20.
            Assert.Equal(15, grid.MarginSize.Width);
            Assert.Equal(20, grid.MarginSize.Height);
            // Padding starts at CardLeftMargin 30. Its width is three columns of 250 plus two gaps
            // of 15, so 780. Its height is two rows of 120 plus one gap of 20, so 260.
            Assert.Equal(30, grid.Padding.Left);
            Assert.Equal(3 * 250 + 2 * 15, grid.Padding.Width);
            Assert.Equal(2 * 120 + 20, grid.Padding.Height);
            Assert.Equal(600, grid.Header.Width);

            // 2 markers with 5 copies each, 2 job copies: 20 markers on 6 per card make 4 cards.
            var markers = new List<IMarker> { new Marker { NumberOfCopies = 5 }, new Marker { NumberOfCopies = 5 } };
            Assert.Equal(4, new CardPrinterPrintConnector().CalculateExpectedMediaAmount(_card, markers, 2, SortingMode.Collated));
        }

        [Fact]
        public void PrintSummary_CountsCardsOnTheGridOfTheMediaItIsGivenAfterTheMarkers()
        {
            var summary = new CardPrintSummaryViewModel(new EventAggregator());
            summary.MarkersCount = 10;
            // MarkersCount is set before Initialize; the count uses the 2 by 3 grid of the media
            // passed in.
            summary.Initialize(new Media(null, _card, 0), null, null);

            // 10 markers on 6 per card make 2 cards.
            Assert.Equal(2m, summary.ExpectedMaterialAmount);
        }

        /// <summary>
        /// Implements the card interface without being a PfcMediaDimension, so that IsSupported has
        /// something to reject.
        /// </summary>
        private class PlainCardDimension : MediaDimension, ICardMediaDimension
        {
            public int Rows { get; set; }
            public int Columns { get; set; }
            public int CardTopMargin { get; set; }
            public int CardLeftMargin { get; set; }
            public int CardWidth { get; set; }
            public int CardHeight { get; set; }
            public bool IsColumnPlacement { get; set; }
        }

        /// <summary>
        /// Settings manager kept in memory. Reset removes the item's custom value, so the default
        /// applies again; SaveValue only ever writes custom values.
        /// </summary>
        private class SettingsStore : IProgramSettingsManager
        {
            public readonly Dictionary<string, string> Defaults = new Dictionary<string, string>();
            public readonly Dictionary<string, string> Custom = new Dictionary<string, string>();

            public SettingsValue GetDefaultValue(string masterId, string itemId) =>
                masterId == Category && Defaults.TryGetValue(itemId, out var v) ? new SettingsValue(v, true) : null;

            public SettingsValue GetCustomValue(string masterId, string itemId) =>
                masterId == Category && Custom.TryGetValue(itemId, out var v) ? new SettingsValue(v, false) : null;

            public void ResetToDefault(string masterId, string itemId) => Custom.Remove(itemId);

            public void SaveValue(string masterId, string itemId, string value) => Custom[itemId] = value;
        }

        /// <summary>
        /// Holds a single media. GetById gives null for any other id, and the printer filter
        /// returns that same media.
        /// </summary>
        private class MediaRepository : IMediaRepository
        {
            private readonly IMedia _media;
            public MediaRepository(IMedia media) { _media = media; }
            public IMedia GetById(int id) => _media.Id == id ? _media : null;
            public IList<IMedia> GetAll() => new List<IMedia> { _media };
            public IList<IMedia> GetBySupportedPrinterIds(ICollection deviceIds) => GetAll();
            public void Save(IMedia item) { }
            public void Delete(IMedia item) { }
        }

        /// <summary>
        /// Every request for an empty template gets a new blank MarkerTemplate, whatever template
        /// is passed in.
        /// </summary>
        private class EmptyTemplates : IEmptyTemplateFactory
        {
            public IMarkerTemplate CreateEmptyTemplate(IMarkerTemplate markerTemplate) => new MarkerTemplate();
        }
    }
}
