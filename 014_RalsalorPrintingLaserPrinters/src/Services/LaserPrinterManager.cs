using System;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.LaserPrinters.Model;
using Ralsalor.Printing.Spooling.Services;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    /// <summary>
    /// Device manager of the laser printers: it answers for documents of the laser code and gives
    /// their print dialog settings for the document's label sheet.
    /// </summary>
    public class LaserPrinterManager : SpoolerPrinterManagerBase
    {
        private readonly Func<ILaserPrintDialogPrinterSettings> _createPrintDialogPrinterSettings;
        private readonly IMediaRepository _mediaRepository;

        public LaserPrinterManager(Func<ILaserPrintDialogPrinterSettings> createPrintDialogPrinterSettings, IMediaRepository mediaRepository)
        {
            _createPrintDialogPrinterSettings = createPrintDialogPrinterSettings;
            _mediaRepository = mediaRepository;
        }

        public override bool IsSupported(IMarkingDocument document)
        {
            return document.DeviceId == PrintersCodes.Laser;
        }

        /// <summary>
        /// Throws NotSupportedException unless the document's media is a paper sheet; the start
        /// position is bounded by the sheet's rows and columns.
        /// </summary>
        public override IPrintDialogPrinterSettings PrinterSettings(bool print, IMarkingDocument markingDocument, decimal autoSize)
        {
            var media = _mediaRepository.GetById(markingDocument.MediaId);
            if (!(media.MediaDimension is IPaperSheetMediaDimension sheet))
            {
                throw new NotSupportedException();
            }

            var settings = _createPrintDialogPrinterSettings();
            settings.Init(markingDocument.DeviceId, sheet, sheet.Rows, sheet.Columns);
            return settings;
        }
    }
}
