/*
 * Builds one printed page for paper sheet media other than ACM. A fixed page sized from the
 * printer page info holds a canvas, and the canvas is shifted by the stored sheet offsets. Each
 * grid preview item becomes a marker on that canvas through the content factory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Spooling.Factories;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.Services;
using Ralsalor.Printing.Spooling.ViewModels;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    public class CommonPageContentService : IPageContentService
    {
        private readonly IContentFactory _contentFactory;

        public CommonPageContentService(IContentFactory contentFactory)
        {
            _contentFactory = contentFactory;
        }

        public bool IsSupported(IMediaDimension mediaDimension)
        {
            // Any ACM dimension is rejected, even when it is also a paper sheet.
            if (mediaDimension is IPaperSheetMediaDimension && !(mediaDimension is IAcmMediaDimension))
            {
                return true;
            }

            return false;
        }

        public PageContent GeneratePageContent(IPrinterPageInfo printerPageInfo, Size itemSize, IList<IMarkerPreviewViewModel> items, IGridDescription gridDescription,
            IPrintDialogPrinterSettings settings, double scale, IMediaDimension mediaDimension)
        {
            // The settings must implement the laser storable settings interface, or the cast
            // throws.
            var laserSettings = (ILaserPrinterStorablePrinterSettings)settings;
            var fp = new FixedPage
            {
                Width = printerPageInfo.Width,
                Height = printerPageInfo.Height,
            };
            // The offsets are multiplied by ten and by the page scale to form the canvas margin;
            // e.g. a left offset of 1.5 at scale 2 shifts the canvas 30 units right.
            var sheetCanvas = new Canvas
            {
                Width = fp.Width,
                Height = fp.Height,
                Margin = new Thickness(
                    (double)laserSettings.SheetLeftOffset * 10 * scale,
                    (double)laserSettings.SheetTopOffset * 10 * scale,
                    0,
                    0)
            };

            // Items that are not grid preview items are skipped.
            foreach (IMarkerInGridPreviewViewModel item in items.OfType<IMarkerInGridPreviewViewModel>())
            {
                MarkerOrientation orientation = item.ViewModel.MarkerOrientation;
                // A marker is drawn vertically when the sheet uses vertical placement or the
                // marker itself is PortraitVertical.
                bool isVertical = (mediaDimension is IPaperSheetMediaDimension && ((IPaperSheetMediaDimension)mediaDimension).IsVerticalPlacement) || orientation == MarkerOrientation.PortraitVertical;
                sheetCanvas.Children.Add(_contentFactory.CreateMarkerFor(item, itemSize, gridDescription, scale, isVertical, mediaDimension));
            }

            fp.Children.Add(sheetCanvas);

            return new PageContent()
            {
                Child = fp
            };
        }
    }
}
