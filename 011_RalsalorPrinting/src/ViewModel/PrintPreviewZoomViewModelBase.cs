using System;
using Prism.Mvvm;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.ViewModel
{
    /// <summary>
    /// Zoom of a preview page, never above the printout's maximum; the fit to the container also
    /// sets the lowest zoom the view offers.
    /// </summary>
    public abstract class PrintPreviewZoomViewModelBase : BindableBase
    {
        private double _zoomValue = 1;
        private double _minZoomValue;
        private double _containerWidth;
        private double _containerHeight;

        protected abstract double MaxZoomValue { get; }

        public double ZoomValue
        {
            get { return _zoomValue; }
            set { SetProperty(ref _zoomValue, Math.Min(MaxZoomValue, value)); }
        }

        public double MinZoomValue
        {
            get { return _minZoomValue; }
            set { SetProperty(ref _minZoomValue, value); }
        }

        public double ContainerWidth
        {
            get { return _containerWidth; }
            set { SetProperty(ref _containerWidth, value); }
        }

        public double ContainerHeight
        {
            get { return _containerHeight; }
            set { SetProperty(ref _containerHeight, value); }
        }

        protected abstract void OnFitZoom();

        public abstract void Initialize(IMediaDimension mediaDimension);
    }
}
