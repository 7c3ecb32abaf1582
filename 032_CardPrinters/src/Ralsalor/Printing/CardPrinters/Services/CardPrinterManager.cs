using System;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.CardPrinters.Models;
using Ralsalor.Printing.Spooling.Services;

namespace Ralsalor.Printing.CardPrinters.Services
{
    /// <summary>
    /// Printer manager for documents whose device id is the card code.
    /// </summary>
    public class CardPrinterManager : SpoolerPrinterManagerBase
    {
        private readonly Func<ICardPrintDialogPrinterSettings> _createPrintDialogPrinterSettings;
        private readonly IMediaRepository _mediaRepository;

        public CardPrinterManager(Func<ICardPrintDialogPrinterSettings> createPrintDialogPrinterSettings, IMediaRepository mediaRepository)
        {
            _createPrintDialogPrinterSettings = createPrintDialogPrinterSettings;
            _mediaRepository = mediaRepository;
        }

        public override bool IsSupported(IMarkingDocument document)
        {
            return document.DeviceId == PrintersCodes.Card;
        }

        /// <summary>
        /// Throws NotSupportedException unless the document's media is a card. The start position
        /// is bounded by the card's rows and columns; print and autoSize are not used.
        /// </summary>
        public override IPrintDialogPrinterSettings PrinterSettings(bool print, IMarkingDocument markingDocument, decimal autoSize)
        {
            var media = _mediaRepository.GetById(markingDocument.MediaId);
            if (!(media.MediaDimension is ICardMediaDimension cardMediaDimension))
            {
                throw new NotSupportedException();
            }

            var settings = _createPrintDialogPrinterSettings();
            settings.Init(markingDocument.DeviceId, cardMediaDimension, cardMediaDimension.Rows, cardMediaDimension.Columns);
            return settings;
        }
    }
}
