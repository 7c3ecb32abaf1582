using System.Windows;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Models;

namespace Ralsalor.Printing.ViewModel
{
    /// <summary>
    /// Zoom of the thermal label preview, where the labels run down the tape: the fit is by the
    /// tape width.
    /// </summary>
    public class PrintPreviewZoomViewModel : PrintPreviewZoomViewModelBase, IPrintPreviewZoomViewModel
    {
        private double _pageWidth = 1;

        protected override double MaxZoomValue => 4;

        public double PageWidth
        {
            get { return _pageWidth; }
            set { SetProperty(ref _pageWidth, value); }
        }

        public string DataTemplateName => "ThermoPrintPreviewZoomTemplate";

        public bool IsSupported(PrintoutTypes printSize)
        {
            return printSize == PrintoutTypes.Strip;
        }

        public override void Initialize(IMediaDimension mediaDimension)
        {
            // A media without a width keeps the last page width.
            if (mediaDimension != null && mediaDimension.MediaWidth > 0)
            {
                PageWidth = (double)mediaDimension.MediaWidth;
            }
        }

        protected override void OnFitZoom()
        {
            // The fit also becomes the minimum, so the user cannot zoom out past the tape width.
            ZoomValue = ContainerWidth / PageWidth;
            MinZoomValue = ZoomValue;
        }

        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            ContainerHeight = element.ActualHeight;
            ContainerWidth = element.ActualWidth;
            OnFitZoom();
        }
    }
}
