using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.CardPrinters.Models;
using Ralsalor.Printing.Spooling.Factories;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.Services;
using Ralsalor.Printing.Spooling.ViewModels;

namespace Ralsalor.Printing.CardPrinters.Services
{
    /// <summary>
    /// Content of one card page: the markers on the card grid, the header text and, when asked,
    /// the page number in the header area.
    /// </summary>
    public class CommonCardContentService : IPageContentService
    {
        private readonly IContentFactory _contentFactory;

        public CommonCardContentService(IContentFactory contentFactory)
        {
            _contentFactory = contentFactory;
        }

        public bool IsSupported(IMediaDimension mediaDimension)
        {
            return mediaDimension is ICardMediaDimension;
        }

        public PageContent GeneratePageContent(IPrinterPageInfo printerPageInfo, Size itemSize, IList<IMarkerPreviewViewModel> items, IGridDescription gridDescription,
            IPrintDialogPrinterSettings settings, double scale, IMediaDimension mediaDimension)
        {
            // A hard cast: settings of any other printer type throw InvalidCastException.
            var cardSettings = (ICardPrinterStorablePrinterSettings)settings;
            var fp = new FixedPage
            {
                Width = printerPageInfo.Width,
                Height = printerPageInfo.Height,
            };
            // Stored offsets are in mm: *10 gives 0.1 mm, then scale gives page units. The whole
            // card content is shifted, negative offsets move it up or left.
            var cardCanvas = new Canvas
            {
                Width = fp.Width,
                Height = fp.Height,
                Margin = new Thickness(
                    (double)cardSettings.CardLeftOffset * 10 * scale,
                    (double)cardSettings.CardTopOffset * 10 * scale,
                    0,
                    0)
            };

            foreach (IMarkerInGridPreviewViewModel item in items.OfType<IMarkerInGridPreviewViewModel>())
            {
                bool isVertical = item.ViewModel.MarkerOrientation == MarkerOrientation.PortraitVertical;
                cardCanvas.Children.Add(_contentFactory.CreateMarkerFor(item, itemSize, gridDescription, scale, isVertical, mediaDimension));
            }

            var header = gridDescription.Header;
            if (header != null && header.Width > 0 && header.Height > 0)
            {
                // A header taller than wide is turned -90 degrees by the content factory, so its
                // text then starts at the bottom.
                bool isUpright = header.Width > header.Height;
                string headerContent = (settings as ICardPrintDialogPrinterSettings)?.HeaderLabelContent;
                if (!string.IsNullOrEmpty(headerContent))
                {
                    cardCanvas.Children.Add(_contentFactory.CreateTextFor(headerContent, header, scale,
                        isUpright ? VerticalAlignment.Center : VerticalAlignment.Bottom,
                        isUpright ? HorizontalAlignment.Left : HorizontalAlignment.Center));
                }
                if (cardSettings.IncludePageNumber)
                {
                    cardCanvas.Children.Add(_contentFactory.CreateTextFor(printerPageInfo.CurrentPage.ToString(CultureInfo.InvariantCulture), header, scale,
                        isUpright ? VerticalAlignment.Center : VerticalAlignment.Top,
                        isUpright ? HorizontalAlignment.Right : HorizontalAlignment.Center));
                }
            }

            fp.Children.Add(cardCanvas);

            return new PageContent()
            {
                Child = fp
            };
        }
    }
}
