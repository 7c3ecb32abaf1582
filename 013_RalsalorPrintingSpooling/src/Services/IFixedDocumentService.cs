namespace Ralsalor.Printing.Spooling.Services
{
    using System.Collections.Generic;
    using System.Windows.Documents;
    using Domain.Entities;
    using Domain.Entities.AppSettings;
    using Models;

    /// <summary>
    /// Lays markers out on the pages of a document for the print spooler.
    /// </summary>
    public interface IFixedDocumentService
    {
        bool IsSupported(IMedia media);

        FixedDocument CreateDocument(IList<IMarker> markers, IMedia media, ISpoolerPrintSettings spoolerPrintSettings);
    }
}
