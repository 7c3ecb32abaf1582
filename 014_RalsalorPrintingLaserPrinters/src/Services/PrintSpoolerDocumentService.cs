/*
 * Builds a laser print job and sends it to the spooler. It picks the one fixed-document service
 * that supports the media and creates the document, then finds the print queue through the
 * wrapper. The task's DevMode is converted into a PrintTicket for the device model, and the
 * document is written through the queue's XPS writer. The task status is set to started before
 * spooling, then to finished and succeeded, and the task is marked done.
 */
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Printing.Interop;
using System.Windows.Documents;

using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.LaserPrinters.Model;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Servers;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    public class PrintSpoolerDocumentService : IPrintSpoolerDocumentService
    {
        private readonly IPrintServerWrapper _printServerWrapper;
        private readonly IFixedDocumentService[] _fixedDocumentServices;

        public PrintSpoolerDocumentService(IPrintServerWrapper printServerWrapper, IFixedDocumentService[] fixedDocumentServices)
        {
            _printServerWrapper = printServerWrapper;
            _fixedDocumentServices = fixedDocumentServices;
        }

        public bool CreateAndSendDocument(IList<IMarker> markers, IMedia media, IPrintDocumentTask task)
        {
            // The job name is the marking document name, the media code and a fixed suffix.
            var docName = task.Request.MarkingDocument.Name + " " + media.Code + " - копия";

            var settings = (ILaserPrintSettings) task.Request.Settings;
            // SingleOrDefault throws InvalidOperationException if more than one service supports
            // the media.
            var fixedDocumentService = _fixedDocumentServices.SingleOrDefault(fds => fds.IsSupported(media));

            // With no matching service, the method returns false without changing the task's
            // status or done flag.
            if (fixedDocumentService == null)
            {
                return false;
            }

            var document = fixedDocumentService.CreateDocument(markers, media, settings);
            // The status is set to started before the queue lookup, so if a later step throws, the
            // task is left in the started state.
            task.Response.Status = new LaserPrintStepStatus { IsStarted = true };

            var iRalsalorPrintQueue = _printServerWrapper.GetPrintQueue(settings.Device.Name, settings.Device.Queue.PrintServerName);
            // The converter is built for the device model and the queue's client print schema
            // version, so the ticket made from the DevMode matches that queue.
            var printTicketConverter = new PrintTicketConverter(settings.Device.ModelName, iRalsalorPrintQueue.ClientPrintSchemaVersion);
            var printTicket = printTicketConverter.ConvertDevModeToPrintTicket(settings.DevMode);
            var documentWriter = iRalsalorPrintQueue.CreateXpsDocumentWriter(docName, printTicket);
            documentWriter?.Write(document.DocumentPaginator, printTicket);

            task.Response.Status = new LaserPrintStepStatus { IsStarted = true, Finished = true, IsSucceeded = true };

            task.IsDone = true;
            return true;
        }
    }
}
