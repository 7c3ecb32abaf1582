/*
 * Printer manager for Epson marking documents. It claims documents whose device id equals the
 * Epson code. It builds print dialog settings from the document's media, which must have a matrix
 * strip dimension, and from the injected resolution.
 */
namespace Ralsalor.Printing.EpsonDevices.Services
{
    #region using

    using System;
    using Core;
    using Core.Printing;
    using Domain;
    using Domain.Entities;
    using Domain.Entities.AppSettings;
    using Domain.Interfaces.AppSettings;
    using Models;
    using Spooling.Services;
    using Ralsalor.Common.Models;
    using PMDomainEntities = Ralsalor.Domain.Entities;
    using PMDomainInterfacesAppSettings = Ralsalor.Domain.Interfaces.AppSettings;

    #endregion

    public class EpsonPrinterManager : SpoolerPrinterManagerBase
    {
        #region private members

        private readonly Func<IEpsonPrintDialogPrinterSettings> createPrintDialogPrinterSettings;
        private readonly IMediaRepository mediaRepository;
        private readonly IResolution resolution;

        #endregion

        #region constructors

        public EpsonPrinterManager(
            Func<IEpsonPrintDialogPrinterSettings> createPrintDialogPrinterSettings,
            IMediaRepository mediaRepository,
            IResolution resolution)
        {
            this.createPrintDialogPrinterSettings = createPrintDialogPrinterSettings;
            this.mediaRepository = mediaRepository;
            this.resolution = resolution;
        }

        #endregion

        #region public methods

        public override bool IsSupported(IMarkingDocument document)
        {
            // Only an exact match on the Epson code is accepted.
            return document.DeviceId == PrintersCodes.Epson;
        }

        public override IPrintDialogPrinterSettings PrinterSettings(
            bool print,
            IMarkingDocument markingDocument,
            decimal autoSize)
        {
            // The media is looked up by the document's media id and used without a null check.
            var media = this.mediaRepository.GetById(markingDocument.MediaId);
            if (!(media.MediaDimension is IMatrixStripMediaDimension matrixStripMediaDimension))
            {
                // Any other kind of media dimension throws NotSupportedException.
                throw new NotSupportedException();
            }

            // A new settings object is made on every call, so callers never share one.
            var printMenagerEpsonPrinterProperties = this.createPrintDialogPrinterSettings();
            // Resolution is set before Init runs.
            printMenagerEpsonPrinterProperties.Resolution = this.resolution;
            // The strip's row count is passed to Init as well as the strip itself.
            printMenagerEpsonPrinterProperties.Init(markingDocument.DeviceId, matrixStripMediaDimension,
                matrixStripMediaDimension.Rows);
            return printMenagerEpsonPrinterProperties;
        }

        #endregion
    }
}
