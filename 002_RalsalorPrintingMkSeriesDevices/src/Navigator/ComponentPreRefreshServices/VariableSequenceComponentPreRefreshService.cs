/*
 * Refreshes the display state of a variable sequence component on the marker canvas from its
 * settings. Text, font family, underline, weight, style and horizontal scale are copied straight
 * from the settings. The image size calculator then derives orientation, pixel size and placement
 * within the component's cell, using a FontStyle from the font style factory. Finally the font
 * colour switches to the base class's too-long colour when the text overflows its cell.
 */
#region

using System;
using System.Windows;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.MkSeriesDevices.Factories;
using Ralsalor.Printing.MkSeriesDevices.Services;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.ComponentPreRefreshServices
{
    /// <summary>
    /// Handles variable sequence components only. Callers use IsSupported to pick this service
    /// before calling PreRefresh.
    /// </summary>
    public class VariableSequenceComponentPreRefreshService : TextBoxComponentPreRefreshServiceBase, IComponentPreRefreshService
    {
        private readonly IImageSizeCalculator _imageSizeCalculator;
        private readonly IFontStyleFactory _fontStyleFactory;

        public VariableSequenceComponentPreRefreshService(IImageSizeCalculator imageSizeCalculator, IFontStyleFactory fontStyleFactory)
        {
            _imageSizeCalculator = imageSizeCalculator;
            _fontStyleFactory = fontStyleFactory;
        }

        public bool IsSupported(IComponentViewModel viewModel)
        {
            return viewModel is IVariableSequenceComponentViewModel;
        }

        public void PreRefresh(IComponentViewModel viewModel)
        {
            // This cast fails for any other component type, so IsSupported must have returned true
            // first.
            var textBoxViewModel = (IVariableSequenceComponentViewModel)viewModel;
            // Returns without changes when the settings are not IVariableSequenceSettings, null
            // included.
            if (!(textBoxViewModel.Settings is IVariableSequenceSettings settings))
            {
                return;
            }

            textBoxViewModel.ShowText = settings.GetText();
            textBoxViewModel.FontFamily = settings.FontFamily;
            // Underline becomes a string: "Underline" when set, otherwise empty.
            textBoxViewModel.Underline = settings.Underline == Underline.Underlin ? "Underline" : string.Empty;
            textBoxViewModel.FontWeight = settings.Bold == Bold.Checked ? FontWeights.Bold : FontWeights.Regular;
            textBoxViewModel.FontStyle = settings.Italic == Italic.Checked ? FontStyles.Italic : FontStyles.Normal;
            // The horizontal scale is looked up in the base class's FontScaleMap by the FontWidth
            // setting.
            var scale = FontScaleMap[settings.FontWidth];
            textBoxViewModel.FontScaleX = scale;

            var rotatedBack = textBoxViewModel.MarkerViewModel.RotatedBackSide;
            // The second argument is true only when the marker rotates its back side and this
            // component sits in the back area.
            var orientation = _imageSizeCalculator.CalculateOrientation(settings.Orientation, rotatedBack && settings.Area == MarkerArea.Back);
            var fontStyle = _fontStyleFactory.CreateFor(settings);
            // Measuring must follow the ShowText assignment, because it sizes the text that will
            // be displayed.
            var size = _imageSizeCalculator.CalculateSize(fontStyle, textBoxViewModel.ShowText);
            // The cell is found in the marker's matrix by area, then row, then column from the
            // settings.
            var cellDimension = textBoxViewModel.MarkerViewModel.CellsMatrix[settings.Area][settings.Row][settings.Col];
            var location = _imageSizeCalculator.CalculateTextLocation(cellDimension, size.FontHeightPx, size.FontWidthPx,
                settings, orientation);
            // FontSize is multiplied by the constant and rounded as a decimal, then stored as a
            // double. A setting of 3 gives 35.433…, which rounds to 35.
            var fontSize = (double)Math.Round(settings.FontSize * 11.811023622047244094488188976m);
            textBoxViewModel.FontSize = fontSize;
            textBoxViewModel.EditFontSize = fontSize;

            var itemHeight = size.FontHeightPx;
            var itemWidth = size.FontWidthPx;
            var itemLeft = location.ItemLeftPx;
            var itemTop = location.ItemTopPx;
            // Edit and display sizes get the same measured values. Rotation shows only through
            // RotateAngle; width and height are not swapped here.
            textBoxViewModel.RotateAngle = OrientationHelper.OrientationToRotateAngle(orientation);
            textBoxViewModel.EditHeight = itemHeight;
            textBoxViewModel.EditWidth = itemWidth;
            textBoxViewModel.Height = itemHeight;
            textBoxViewModel.Width = itemWidth;
            textBoxViewModel.Left = itemLeft;
            textBoxViewModel.Top = itemTop;

            // This check runs after all geometry is assigned, so the checks receive the view model
            // with its new values.
            textBoxViewModel.FontColor = IsTooLongText(textBoxViewModel, cellDimension) ||
                                         IsTooHighText(textBoxViewModel, cellDimension)
                ? TooLongTextColor
                : textBoxViewModel.ForegroundColor;
        }
    }
}
