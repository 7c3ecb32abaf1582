using Prism.Events;
using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.CardPrinters.Events;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Spooling.Events;
using Ralsalor.Printing.Spooling.Models;

namespace Ralsalor.Printing.CardPrinters.Models
{
    /// <summary>
    /// Print dialog settings of a card printer: the stored card offsets and page number option,
    /// the start position on the first card and the header text.
    /// </summary>
    public class CardPrintDialogPrinterSettings : SpoolerPrintDialogPrinterSettings, ICardPrintDialogPrinterSettings
    {
        private readonly IEventAggregator _eventAggregator;

        private decimal _cardLeftOffset;
        private decimal _cardTopOffset;
        private bool _includePageNumber;
        private string _headerLabelContent;

        public CardPrintDialogPrinterSettings(IPrintSettingsService printSettingsService, IEventAggregator eventAggregator, IResolution resolution)
            : base(eventAggregator, printSettingsService)
        {
            _eventAggregator = eventAggregator;
            Resolution = resolution;
        }

        public override string DataTemplateName
        {
            get { return "CardPrintDialogPrinterSettingsTemplate"; }
        }

        public decimal CardLeftOffset
        {
            get { return _cardLeftOffset; }
            set { SetProperty(ref _cardLeftOffset, value, MarkIsDirty, nameof(CardLeftOffset)); }
        }

        public decimal CardTopOffset
        {
            get { return _cardTopOffset; }
            set { SetProperty(ref _cardTopOffset, value, MarkIsDirty, nameof(CardTopOffset)); }
        }

        /// <summary>
        /// A change is stored and published, so the preview shows or hides the page numbers.
        /// </summary>
        public bool IncludePageNumber
        {
            get { return _includePageNumber; }
            set
            {
                SetProperty(ref _includePageNumber, value, () =>
                {
                    MarkIsDirty();
                    _eventAggregator.GetEvent<PrintPageNumberChangedEvent>()?.Publish(_includePageNumber);
                }, nameof(IncludePageNumber));
            }
        }

        /// <summary>
        /// Not stored; a change is published so the preview shows the new header.
        /// </summary>
        public string HeaderLabelContent
        {
            get { return _headerLabelContent; }
            set
            {
                SetProperty(ref _headerLabelContent, value, () =>
                    _eventAggregator.GetEvent<PageHeaderContentChangedEvent>()?.Publish(_headerLabelContent), nameof(HeaderLabelContent));
            }
        }

        public void InitializeHeaderContent(string content)
        {
            HeaderLabelContent = content;
        }

        /// <summary>
        /// Stored offsets are reloaded after the identifiers are set, since they are keyed by
        /// device and media.
        /// </summary>
        public override void Init(int deviceId, IMediaDimension mediaDimension, int maxRow, int maxColumn)
        {
            base.Init(deviceId, mediaDimension, maxRow, maxColumn);

            DeviceId = deviceId;
            MediaDimensionId = mediaDimension.Id;
            MaxRow = maxRow;
            MaxColumn = maxColumn;

            ReloadSettings();
        }
    }
}
