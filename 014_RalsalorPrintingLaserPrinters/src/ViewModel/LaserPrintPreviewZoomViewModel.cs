using System;
using System.Windows;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.LaserPrinters.ViewModel
{
    /// <summary>
    /// Zoom of the sheet preview; the page is the whole sheet, in tenths of a millimetre.
    /// </summary>
    public class LaserPrintPreviewZoomViewModel : PrintPreviewZoomViewModelBase, IPrintPreviewZoomViewModel
    {
        private double _pageWidth;
        private double _pageHeight;

        public LaserPrintPreviewZoomViewModel()
        {
            // A4 portrait until Initialize gets a sheet.
            PageWidth = 2100;
            PageHeight = 2970;
        }

        protected override double MaxZoomValue => 2;

        public double PageWidth
        {
            get => _pageWidth;
            set => SetProperty(ref _pageWidth, value);
        }

        public double PageHeight
        {
            get => _pageHeight;
            set => SetProperty(ref _pageHeight, value);
        }

        public string DataTemplateName => "LaserPrintPreviewZoomTemplate";

        public bool IsSupported(PrintoutTypes printSize) => printSize == PrintoutTypes.Sheet;

        /// <summary>
        /// Other media keep the current page size.
        /// </summary>
        public override void Initialize(IMediaDimension mediaDimension)
        {
            if (mediaDimension is IPaperSheetMediaDimension sheet)
            {
                PageWidth = sheet.SheetWidth;
                PageHeight = sheet.SheetHeight;
            }
        }

        /// <summary>
        /// The smaller ratio fits the whole sheet and is also the lowest zoom offered.
        /// </summary>
        protected override void OnFitZoom()
        {
            ZoomValue = Math.Min(ContainerWidth / PageWidth, ContainerHeight / PageHeight);
            MinZoomValue = ZoomValue;
        }

        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }
            ContainerWidth = element.ActualWidth;
            ContainerHeight = element.ActualHeight;
            OnFitZoom();
        }
    }
}
