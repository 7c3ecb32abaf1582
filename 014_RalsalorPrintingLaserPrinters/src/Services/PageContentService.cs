/*
 * Renders one printed sheet as a FixedPage of the page size. The page holds a Canvas shifted by
 * the stored sheet offsets, and the content factory places an optional header and one element per
 * laser marker item onto that Canvas. The settings are cast to
 * ILaserPrinterStorablePrinterSettings, so a different settings type throws InvalidCastException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.LaserPrinters.Factories;
using Ralsalor.Printing.LaserPrinters.Model;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    public class PageContentService : IPageContentService
    {
        private readonly IContentFactory _contentFactory;

        public PageContentService(IContentFactory contentFactory)
        {
            _contentFactory = contentFactory;
        }

        public PageContent GeneratePageContent(Size pageSize, Size itemSize, IList<IMarkerPreviewViewModel> items, GridDescription gridDescription, IPrintDialogPrinterSettings settings, double scale, IMediaDimension mediaDimension)
        {
            var storableSettings = (ILaserPrinterStorablePrinterSettings) settings;

            var fixedPage = new FixedPage { Width = pageSize.Width, Height = pageSize.Height };

            // The offsets are multiplied by 10 and then by the scale. With the 96/254 scale from
            // FixedDocumentServiceBase, an offset of 5 moves the content 50 × 96 / 254 ≈ 18.9
            // units. The margin shifts the whole canvas, header and markers together.
            var childrenContainer = new Canvas
            {
                Width = fixedPage.Width,
                Height = fixedPage.Height,
                Margin = new Thickness
                {
                    Left = storableSettings.SheetLeftOffset * 10 * scale,
                    Top = storableSettings.SheetTopOffset * 10 * scale
                }
            };
            // Only ACM media get a header. It is added before the markers, so the markers are
            // drawn on top of it.
            if (mediaDimension is IAcmMediaDimension)
            {
                childrenContainer.Children.Add(_contentFactory.CreateHeaderFor(settings, gridDescription, scale));
            }
            // Items that are not laser marker view models are left off the page.
            foreach (var item in items.OfType<ILaserPrinterMarkerPreviewViewModel>())
            {
                childrenContainer.Children.Add(_contentFactory.CreateMarkerFor(item, itemSize, gridDescription, scale, mediaDimension));
            }
            fixedPage.Children.Add(childrenContainer);

            return new PageContent
            {
                Child = fixedPage
            };
        }
    }
}
