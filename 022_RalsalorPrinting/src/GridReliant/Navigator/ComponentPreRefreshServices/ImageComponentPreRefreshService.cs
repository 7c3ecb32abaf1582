/*
 * Prepares an image component for display before refresh by turning its stored pixel data into a
 * bitmap, setting its rotation angle and fitting it into its grid cell. PreRefresh converts the
 * data, either keeping its colours or tinting it with the view model's foreground colour, then
 * derives the rotation from the image orientation. UpdateLocationAndSize looks up the image's cell
 * in the marker's CellsMatrix, optionally scales the image to that cell and copies the resulting
 * size and position onto both the display and the edit properties.
 */
using System.Drawing;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core.Services;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.GridReliant.Services;
using IImageSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IImageSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
    public class ImageComponentPreRefreshService : IComponentPreRefreshService
    {
        private readonly IImageSizeCalculator _imageSizeCalculator; 
        private readonly IImageConverter _imageConverter;
        private readonly IResolution _resolution;
        private readonly ICellDimensionBuilder _cellDimensionBuilder;
        private readonly IImageComponentAutoSizeCalculator _imageComponentAutoSizeCalculator;

        public ImageComponentPreRefreshService(
            IImageSizeCalculator imageSizeCalculator,
            IImageConverter imageConverter,
            IResolution resolution,
            ICellDimensionBuilder cellDimensionBuilder,
            IImageComponentAutoSizeCalculator imageComponentAutoSizeCalculator)
        {
            _imageSizeCalculator = imageSizeCalculator;
            _imageConverter = imageConverter;
            _resolution = resolution;
            _cellDimensionBuilder = cellDimensionBuilder;
            _imageComponentAutoSizeCalculator = imageComponentAutoSizeCalculator;
        }

        /// <summary>
        /// Only image view models are handled; PreRefresh casts without checking, so any other type
        /// throws InvalidCastException.
        /// </summary>
        public bool IsSupported(IComponentViewModel viewModel) => viewModel is IImageComponentViewModel;

        public void PreRefresh(IComponentViewModel viewModel)
        {
            var imageViewModel = (IImageComponentViewModel)viewModel;
            var imageSettings = imageViewModel.Settings as IImageSettings;
            if (imageSettings is null)
            {
                return;
            }

            // Parsed on every call with ColorTranslator.FromHtml, but only used when PreserveColor
            // is false.
            var colorFromHtml = ColorTranslator.FromHtml(imageViewModel.ForegroundColor);

            imageViewModel.ImageData = imageSettings.PreserveColor
                ? _imageConverter.ColorsBitsToColorBitmapImage(
                    imageSettings.ImageData,
                    imageSettings.ImageWidth,
                    imageSettings.ImageHeight,
                    _resolution)
                : _imageConverter.ColorsBitsToBitmapImage(
                    imageSettings.ImageData,
                    imageSettings.ImageWidth,
                    imageSettings.ImageHeight,
                    colorFromHtml, 
                    _resolution);


                // The back-side rotation applies only to images placed in the Back area of a
                // marker whose back side is rotated.
                var rotatedBackSide = imageViewModel.MarkerViewModel.RotatedBackSide;
                var orientationByImage = _imageSizeCalculator.CalculateOrientation(
                    imageSettings.Orientation,
                    rotatedBackSide && imageSettings.Area == MarkerArea.Back);
                imageViewModel.RotateAngle = OrientationHelper.OrientationToRotateAngle(orientationByImage);

                // The unscaled image size from the settings is passed in; UpdateLocationAndSize
                // may scale it before positioning.
                UpdateLocationAndSize(imageViewModel, imageSettings, imageSettings.ImageWidth, imageSettings.ImageHeight);
        }

        private void UpdateLocationAndSize(
            IComponentViewModel imageViewModel,
            IImageSettings imageSettings,
            int imageWidthPx,
            int imageHeightPx)
        {
            // Reads the cell matrix that FrameComponentPreRefreshService stores on the marker,
            // indexed by area, row and column. If that has not run for this marker, the lookup
            // sees an older or missing grid.
            var imageCell = imageViewModel.MarkerViewModel.CellsMatrix[imageSettings.Area][imageSettings.Row][imageSettings.Col];
            var componentSettingsList = imageViewModel.MarkerViewModel.GetComponentsSettings().OfType<IGridComponentSettings>().ToList();
            var cellDimension = _cellDimensionBuilder.CreateFor(imageCell, imageSettings, componentSettingsList);
            if (imageSettings.AutoSize)
            {
                // With AutoSize, both sides are scaled by one ratio so the aspect is kept, and the
                // int cast truncates. For example, 200 x 100 at ratio 0.5 gives 100 x 50, and 200
                // at ratio 0.333 gives 66.
                var ratio = (float)_imageComponentAutoSizeCalculator.CalculateRatio(cellDimension, imageSettings.ImageWidth, imageSettings.ImageHeight, imageSettings.Orientation);
                imageWidthPx = (int) (imageWidthPx * ratio);
                imageHeightPx = (int) (imageHeightPx * ratio);
            }
            // Takes the height before the width. Positioning uses the possibly scaled size, so an
            // auto-sized image is placed by its fitted dimensions.
            var location = _imageSizeCalculator.CalculateItemLocation(
                                        cellDimension,
                                        imageHeightPx,
                                        imageWidthPx,
                                        imageSettings,
                                        imageSettings.Orientation);

            imageViewModel.Width = imageWidthPx;
            imageViewModel.Height = imageHeightPx;
            imageViewModel.Left = location.ItemLeftPx;
            imageViewModel.Top = location.ItemTopPx;
            // The edit width and height are assigned the same way as Width and Height.
            imageViewModel.EditHeight = imageHeightPx;
            imageViewModel.EditWidth = imageWidthPx;
            imageViewModel.EditLeft = location.ItemLeftPx;
            imageViewModel.EditTop = location.ItemTopPx;
        }
    }
}
