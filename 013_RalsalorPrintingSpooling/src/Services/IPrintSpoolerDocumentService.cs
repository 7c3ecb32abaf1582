/*
 * Contract that creates a print document from markers and media for a print task and sends it.
 */
namespace Ralsalor.Printing.Spooling.Services
{
    using System.Collections.Generic;
    using Domain.Entities;
    using Domain.Entities.AppSettings;
    using Printing.Servers;

    public interface IPrintSpoolerDocumentService
    {
        bool CreateAndSendDocument(IList<IMarker> markers, IMedia media, IPrintDocumentTask task);
    }
}
