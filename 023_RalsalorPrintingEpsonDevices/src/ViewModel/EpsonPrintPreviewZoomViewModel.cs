using System;
using System.Windows;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.EpsonDevices.ViewModel
{
    public class EpsonPrintPreviewZoomViewModel : PrintPreviewZoomViewModelBase,
        IPrintPreviewZoomViewModel
    {
        private double _pageWidth;
        private double _viewModelHeight;

        public EpsonPrintPreviewZoomViewModel()
        {
            // These page sizes are defaults until Initialize receives matrix strip dimensions.
            PageHeight = 2970;
            PageWidth = 2100;
        }

        protected override double MaxZoomValue => 2;

        protected override void OnFitZoom()
        {
            // The fit zoom is the smaller of the width and height ratios, so the whole page fits
            // the container. Example: a 1050 by 2970 container gives min(0.5, 1) = 0.5.
            var fitValueWidth = ContainerWidth / PageWidth;
            var fitValueHeight = ContainerHeight / PageHeight;
            ZoomValue = Math.Min(fitValueHeight, fitValueWidth);
            // The fit value also becomes the minimum zoom, so the user cannot zoom out past the
            // whole page.
            MinZoomValue = ZoomValue;
        }

        /// <summary>
        /// Gets or sets page height
        /// </summary>
        public double PageHeight
        {
            get => _viewModelHeight;
            set => SetProperty(ref _viewModelHeight, value);
        }

        /// <summary>
        /// Gets or sets page width
        /// </summary>
        public double PageWidth
        {
            get => _pageWidth;
            set => SetProperty(ref _pageWidth, value);
        }

        /// <summary>
        /// True if given media type is supported by this instance
        /// </summary>
        public bool IsSupported(PrintoutTypes printSize) => printSize == PrintoutTypes.Epson;


        /// <summary>
        /// Initialize view with respect to media width, height and margins
        /// </summary>
        /// <param name="mediaDimension">To be checked</param>
        public override void Initialize(IMediaDimension mediaDimension)
        {
            // Other dimension types keep the current page size.
            if (mediaDimension is IMatrixStripMediaDimension dimension)
            {
                PageWidth = dimension.MatrixWidth;
                PageHeight = dimension.MatrixHeight;
            }
        }

        /// <summary>
        /// Name of data template used to render the instance.
        /// </summary>
        public string DataTemplateName => "EpsonPrintPreviewZoomTemplate";
        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Only a FrameworkElement sender has an actual size; any other sender leaves the zoom
            // unchanged.
            if (!(sender is FrameworkElement element))
                return;
            ContainerHeight = element.ActualHeight;
            ContainerWidth = element.ActualWidth;
            OnFitZoom();
        }
    }
}
