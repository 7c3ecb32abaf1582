using System;
using System.Windows;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.CardPrinters.ViewModels
{
    /// <summary>
    /// Zoom of the card preview: the whole card is fitted into the container.
    /// </summary>
    public class CardPrintPreviewZoomViewModel : PrintPreviewZoomViewModelBase, IPrintPreviewZoomViewModel
    {
        private double _pageWidth;
        private double _pageHeight;

        public CardPrintPreviewZoomViewModel()
        {
            // The credit card size in 0.1 mm until Initialize receives a card.
            PageWidth = 860;
            PageHeight = 540;
        }

        protected override double MaxZoomValue => 4;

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

        public string DataTemplateName => "CardPrintPreviewZoomTemplate";

        public bool IsSupported(PrintoutTypes printSize) => printSize == PrintoutTypes.Detailed;

        /// <summary>
        /// Other dimension types keep the current page size.
        /// </summary>
        public override void Initialize(IMediaDimension mediaDimension)
        {
            if (mediaDimension is ICardMediaDimension card)
            {
                PageWidth = card.CardWidth;
                PageHeight = card.CardHeight;
            }
        }

        /// <summary>
        /// The smaller ratio makes the whole card fit; it also becomes the minimum zoom.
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

            ContainerHeight = element.ActualHeight;
            ContainerWidth = element.ActualWidth;
            OnFitZoom();
        }
    }
}
