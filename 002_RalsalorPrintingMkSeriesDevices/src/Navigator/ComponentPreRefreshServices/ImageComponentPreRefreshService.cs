/*
 * Prepares an image component for display: it converts the stored bits into a bitmap in the
 * component's foreground color, sets its rotation and places it in its grid cell. The cell is read
 * from the marker's CellsMatrix, which the frame pre-refresh fills, so that must run first.
 */
using System.Drawing;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.MkSeriesDevices.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.ComponentPreRefreshServices
{
    public class ImageComponentPreRefreshService : IComponentPreRefreshService
    {
        private readonly IImageSizeCalculator _imageSizeCalculator;
        private readonly IImageConverter _imageConverter;

        public ImageComponentPreRefreshService(IImageSizeCalculator imageSizeCalculator, IImageConverter imageConverter)
        {
            _imageSizeCalculator = imageSizeCalculator;
            _imageConverter = imageConverter;
        }

        public bool IsSupported(IComponentViewModel viewModel)
        {
            return viewModel is IImageComponentViewModel;
        }

        public void PreRefresh(IComponentViewModel viewModel)
        {
            var component = (IImageComponentViewModel)viewModel;
            var imageSettings = component.Settings as IImageSettings;
            // Components without image settings are left unchanged.
            if (imageSettings == null)
            {
                return;
            }
            var color = ColorTranslator.FromHtml(viewModel.ForegroundColor);
            component.ImageData = _imageConverter.ColorsBitsToBitmapImage(imageSettings.ImageData, imageSettings.ImageWidth, imageSettings.ImageHeight, color);
            var rotatedBackSide = viewModel.MarkerViewModel.RotatedBackSide;
            // The stored orientation is adjusted for rotation only when the marker rotates its
            // back side and the image sits on the back area.
            var orientation = _imageSizeCalculator.CalculateOrientation(imageSettings.Orientation, rotatedBackSide && imageSettings.Area == MarkerArea.Back);
            component.RotateAngle = OrientationHelper.OrientationToRotateAngle(orientation);
            InitCellDimension(component, imageSettings, imageSettings.ImageWidth, imageSettings.ImageHeight);
        }

        /// <summary>
        /// Looks up the cell by area, row and column and lets the calculator place the content
        /// there; note that height is passed before width. The same size and position are copied
        /// into the display and edit properties, so for images the edit area equals the displayed
        /// area.
        /// </summary>
        private void InitCellDimension(IComponentViewModel component, IGridComponentSettings cellSettings, int contentWidth, int contentHeight)
        {
            var cellDimension = component.MarkerViewModel.CellsMatrix[cellSettings.Area][cellSettings.Row][cellSettings.Col];
            var position = _imageSizeCalculator.CalculateItemLocation(cellDimension, contentHeight, contentWidth, cellSettings, cellSettings.Orientation);
            component.Height = contentHeight;
            component.Width = contentWidth;
            component.Left = position.ItemLeftPx;
            component.Top = position.ItemTopPx;
            component.EditHeight = contentHeight;
            component.EditWidth = contentWidth;
            component.EditLeft = position.ItemLeftPx;
            component.EditTop = position.ItemTopPx;
        }
    }
}
