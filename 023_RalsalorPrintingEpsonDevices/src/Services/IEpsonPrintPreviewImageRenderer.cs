/*
 * Takes the same inputs as the PDF marker renderer, but returns a System.Drawing bitmap for a
 * print preview.
 */
using System.Collections.Generic;
using System.Drawing;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EpsonDevices.Models;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    public interface IEpsonPrintPreviewImageRenderer
    {
        Bitmap CreateDocumentFor(IList<IMarkerViewModel> markerViewModels, IMedia media, IPrintMediaSettings settings);
    }
}
