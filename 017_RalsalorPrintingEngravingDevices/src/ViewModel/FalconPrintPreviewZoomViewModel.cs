/*
 * Holds the page size, padding and zoom for a matrix print preview. Initialize replaces the
 * default page size with the sheet size of a grid media and derives the padding from its layout.
 * OnLoaded reads the container size from the loaded element and then fits the zoom. Fitting sets
 * both the zoom and its minimum to the scale that shows the whole page.
 */
namespace Ralsalor.Printing.EngravingDevices.ViewModel
{
    using System;
    using System.Windows;
    using Ralsalor.Core.TemplateSelectors;
    using Ralsalor.Domain.Entities.AppSettings;
    using Ralsalor.Printing.Models;
    using Ralsalor.Printing.ViewModel;

    public class FalconPrintPreviewZoomViewModel : PrintPreviewZoomViewModelBase, IPrintPreviewZoomViewModel, IDataTemplateNameProvider
    {
        #region Private members

        private double pageWidth;
        private double pageHeight;
        private Thickness padding;

        #endregion

        /// <inheritdoc/>
        public FalconPrintPreviewZoomViewModel()
        {
            // These defaults hold until Initialize receives a grid media dimension, so a fit done
            // before then still divides by a nonzero page size.
            this.PageHeight = 297d * 10;
            this.PageWidth = 210d * 10;
        }

        /// <inheritdoc/>
        protected override double MaxZoomValue => 2;

        /// <inheritdoc/>
        protected override void OnFitZoom()
        {
            // The smaller ratio keeps the whole page inside the container. An 800 by 600 container
            // and a 2100 by 2970 page give 0.381 and 0.202, so the zoom becomes 0.202.
            var xZoom = this.ContainerWidth / this.PageWidth;
            var yZoom = this.ContainerHeight / this.PageHeight;

            this.ZoomValue = Math.Min(yZoom, xZoom);
            // Using the fitted zoom as the minimum stops the view from zooming out past a full
            // page.
            this.MinZoomValue = this.ZoomValue;
        }

        #region Public members

        public double PageHeight
        {
            get => this.pageHeight;
            set => SetProperty(ref this.pageHeight, value);
        }

        public double PageWidth
        {
            get => this.pageWidth;
            set => SetProperty(ref this.pageWidth, value);
        }

        /// <inheritdoc/>
        public Thickness Padding { get => padding; set => SetProperty(ref padding, value); }

        /// <inheritdoc/>
        public bool IsSupported(PrintoutTypes printSize)
        {
            return printSize == PrintoutTypes.Matrix;
        }

        /// <inheritdoc/>
        public override void Initialize(IMediaDimension mediaDimension)
        {
            // Other media kinds leave the previous page size and padding unchanged.
            if (mediaDimension is not IPglMediaDimension pglMediaDimension)
            {
                return;
            }

            this.PageWidth = pglMediaDimension.SheetWidth;
            this.PageHeight = pglMediaDimension.SheetHeight;
            // Right and bottom padding are whatever remains of the sheet after the margin, the
            // media cells and the spacers between them. A sheet width of 2100 with a left margin
            // of 60, four columns of 480 and spacers of 20 leaves 2100 - 1920 - 60 - 60 = 60.
            this.Padding = new Thickness(pglMediaDimension.SheetLeftMargin, pglMediaDimension.SheetTopMargin, 
                pglMediaDimension.SheetWidth - mediaDimension.MediaWidth * pglMediaDimension.Columns - pglMediaDimension.SheetLeftMargin - pglMediaDimension.HorizontalSpacer * (pglMediaDimension.Columns - 1),
                pglMediaDimension.SheetHeight - mediaDimension.MediaHeight * pglMediaDimension.Rows - pglMediaDimension.SheetTopMargin - pglMediaDimension.VerticalSpacer * (pglMediaDimension.Rows - 1));
        }

        public string DataTemplateName => "PidPrintPreviewZoomViewTemplate";

        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is not FrameworkElement frameworkElement)
            {
                return;
            }

            this.ContainerHeight = frameworkElement.ActualHeight;
            this.ContainerWidth = frameworkElement.ActualWidth;
            this.OnFitZoom();
        }

        #endregion
    }
}
