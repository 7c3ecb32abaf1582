/*
 * View model for one image placed on a marker canvas. Init computes the image's pixel position
 * within a cell, renders its colour bits into a bitmap in the given foreground colour, and fills
 * in size and rotation from the image settings. It returns the instance itself so the call can be
 * chained after construction. Only Top raises property-change notifications; the other properties
 * are set only by Init.
 */
using System.Drawing;
using System.Windows.Media.Imaging;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Mvvm;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.GridReliant.DataImport
{
    public class MarkerCanvasImageViewModel : BindableBase, IMarkerCanvasImageViewModel
    {
        private readonly IImageConverter _imageConverter;
        private readonly IImageSizeCalculator _imageSizeCalculator;

        public MarkerCanvasImageViewModel(IImageConverter imageConverter, IImageSizeCalculator imageSizeCalculator)
        {
            _imageConverter = imageConverter;
            _imageSizeCalculator = imageSizeCalculator;
        }

        public IMarkerCanvasImageViewModel Init(IImageSettings imageSettings, ICellDimension cellDimension, string foregroudColor)
        {
            // The foreground colour arrives as an HTML colour string and is parsed before the
            // bitmap is rendered.
            var color = ColorTranslator.FromHtml(foregroudColor);
            var itemLocation = _imageSizeCalculator.CalculateItemLocation(cellDimension, imageSettings.ImageHeight,
                imageSettings.ImageWidth, imageSettings, imageSettings.Orientation);

            ImageData = _imageConverter.ColorsBitsToBitmapImage(imageSettings.ImageData, imageSettings.ImageWidth,
                imageSettings.ImageHeight, color, Resolutions.Instance.Navigator);

            // Init writes the backing field directly, so it raises no change notification for Top.
            _top = itemLocation.ItemTopPx;
            Left = itemLocation.ItemLeftPx;

            Width = imageSettings.ImageWidth;
            Height = imageSettings.ImageHeight;
            RotateAngle = OrientationHelper.OrientationToRotateAngle(imageSettings.Orientation);
            return this;
        }

        public BitmapImage ImageData { get; private set; }

        private int _top;

        public int Top
        {
            get { return _top; }
            set
            {
                // Assigning the current value is ignored, so no redundant notification is raised.
                if (value == _top) return;
                _top = value;
                RaisePropertyChanged(() => Top);
            }
        }

        public int Left { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public int RotateAngle { get; private set; }
    }
}
