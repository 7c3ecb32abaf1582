/*
 * Builds one printed page of an Acm label sheet as a WPF fixed page. The page holds a canvas the
 * size of the printer page, moved by the sheet offsets, with an optional centred header text and
 * one element per grid marker, all made by the content factory. IsSupported picks this service for
 * Acm media only. GeneratePageContent then relies on that choice: it casts the settings to the
 * laser storable settings and the media to a paper sheet without checking.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.LaserPrinters.Model;
using Ralsalor.Printing.Spooling.Factories;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.Services;
using Ralsalor.Printing.Spooling.ViewModels;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    /// <summary>
    /// Page content of an Acm sheet: the labels as on any sheet, plus the header label text in the
    /// sheet's header area.
    /// </summary>
    public class AcmPageContentService : IPageContentService
    {
        private readonly IContentFactory _contentFactory;

        public AcmPageContentService(IContentFactory contentFactory)
        {
            _contentFactory = contentFactory;
        }

        public bool IsSupported(IMediaDimension mediaDimension)
        {
            return mediaDimension is IAcmMediaDimension;
        }

        public PageContent GeneratePageContent(IPrinterPageInfo printerPageInfo, Size itemSize, IList<IMarkerPreviewViewModel> items, IGridDescription gridDescription,
            IPrintDialogPrinterSettings settings, double scale, IMediaDimension mediaDimension)
        {
            // Cast without a check: settings of any other kind throw InvalidCastException here.
            var laserSettings = (ILaserPrinterStorablePrinterSettings)settings;
            // Offsets are multiplied by 10 and by the scale, so a 1.5 mm left offset at scale 0.5
            // moves the canvas 7.5 units right; the right and bottom margins stay zero.
            var fp = new FixedPage
            {
                Width = printerPageInfo.Width,
                Height = printerPageInfo.Height,
            };
            // The sheet offsets (mm) shift the whole canvas, header included.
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

            // The header is printed only while the dialog shows it.
            if (settings is ILaserPrintDialogPrinterSettings dialogSettings && dialogSettings.IsHeaderLabelVisible)
            {
                // The header text is placed in the grid's header area and centred both ways.
                sheetCanvas.Children.Add(_contentFactory.CreateTextFor(dialogSettings.HeaderLabelContent, gridDescription.Header, scale,
                    VerticalAlignment.Center, HorizontalAlignment.Center));
            }

            // Items that are not grid markers are skipped and get no element on the page.
            foreach (IMarkerInGridPreviewViewModel item in items.OfType<IMarkerInGridPreviewViewModel>())
            {
                MarkerOrientation orientation = item.ViewModel.MarkerOrientation;
                // The marker is drawn vertical if the sheet has vertical placement or if the
                // marker itself is portrait-vertical.
                bool isVertical = ((IPaperSheetMediaDimension)mediaDimension).IsVerticalPlacement || orientation == MarkerOrientation.PortraitVertical;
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
