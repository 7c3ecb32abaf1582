/*
 * Contract for building one WPF fixed-document page of marker previews from page info, item size,
 * grid, printer settings, scale and media dimension.
 */
namespace Ralsalor.Printing.Spooling.Services
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Documents;
    using Models;
    using Core.Printing;
    using Domain.Entities.AppSettings;

    public interface IPageContentService
    {
        /// <summary>
        /// Reports whether the given media dimension can be handled.
        /// </summary>
        bool IsSupported(IMediaDimension mediaDimension);
        PageContent GeneratePageContent(IPrinterPageInfo printerPageInfo, Size itemSize, IList<IMarkerPreviewViewModel> items, IGridDescription gridDescription, IPrintDialogPrinterSettings settings, double scale, IMediaDimension mediaDimension);
    }
}
