/*
 * Sends markers to a spooler printer. It picks the single fixed-document service that supports the
 * media and builds the document. It then writes the document as XPS to the device's print queue,
 * using a print ticket converted from the stored DevMode. The task's status is set to started
 * before spooling and to finished and succeeded afterwards. When no service supports the media, it
 * returns false and leaves the task untouched.
 */
using System.Collections.Generic;
using System.Linq;
using System.Printing.Interop;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Spooling.Models;

namespace Ralsalor.Printing.Spooling.Services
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
            ISpoolerPrintSettings settings = (ISpoolerPrintSettings)task.Request.Settings;
            // The job name is the marking document's name followed by the media code in brackets
            // and a trailing space, for example "Labels [A4] ".
            string descriptionDocument = task.Request.MarkingDocument.Name + $" [{media.Code}] ";

            // SingleOrDefault throws if more than one service supports the media.
            IFixedDocumentService fixedDocumentService = _fixedDocumentServices.SingleOrDefault(x => x.IsSupported(media));
            if(fixedDocumentService == null)
            {
                return false;
            }

            var document = fixedDocumentService.CreateDocument(markers, media, settings);

            task.Response.Status = new SpoolerPrintStepStatus { IsStarted = true };

            var queue = _printServerWrapper.GetPrintQueue(settings.Device.Name, settings.Device.Queue.PrintServerName);
            PrintTicketConverter printTicketConverter = new PrintTicketConverter(settings.Device.ModelName, queue.ClientPrintSchemaVersion);

            var ticket = printTicketConverter.ConvertDevModeToPrintTicket(settings.DevMode);
            // ForceLandscape overrides whatever orientation the DevMode produced.
            if(settings.Device.ForceLandscape)
            {
                ticket.PageOrientation = System.Printing.PageOrientation.Landscape;
            }
            var xpsDocumentWriter = queue.CreateXpsDocumentWriter(descriptionDocument, ticket);
            // When CreateXpsDocumentWriter returns null, Write is skipped and the task is still
            // marked as succeeded below.
            xpsDocumentWriter?.Write(document.DocumentPaginator, ticket);

            task.Response.Status = new SpoolerPrintStepStatus { IsStarted = true, Finished = true, IsSucceeded = true };
            task.IsDone = true;
            return true;
        }
    }
}
