/*
 * Builds a PDF document from a list of marker view models, the media they are placed on and the
 * print media settings.
 */
using System.Collections.Generic;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EpsonDevices.Models;
using PdfSharpCore.Pdf;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    public interface IEpsonMarkersPrintDocumentRenderer
    {
        PdfDocument CreateDocumentFor(IList<IMarkerViewModel> markerViewModels, IMedia media, IPrintMediaSettings settings);
    }
}
