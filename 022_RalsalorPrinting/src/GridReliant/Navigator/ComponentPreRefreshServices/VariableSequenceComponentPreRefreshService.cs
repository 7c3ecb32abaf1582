/*
 * Prepares a variable sequence component's view model before it is redrawn. It copies text and
 * font settings from the component's settings, measures the text, places it inside its grid cell,
 * and switches to a warning color when the text does not fit. IsSupported decides which view
 * models reach PreRefresh. The injected calculator supplies orientation, pixel size and location,
 * and the font style factory builds measurable font properties. The base class provides the font
 * width map, the DPI settings and the fit checks.
 */
using System.Windows;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.GridReliant.Factories;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Resources;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
    public class VariableSequenceComponentPreRefreshService : TextBoxComponentPreRefreshServiceBase, IComponentPreRefreshService
    {
        private readonly IImageSizeCalculator _imageSizeCalculator;
        private readonly IFontStyleFactory _fontStyleFactory;

        public VariableSequenceComponentPreRefreshService(IImageSizeCalculator imageSizeCalculator,
            IFontStyleFactory fontStyleFactory,
            ITextBoxComponentEditAreaCalculator textBoxComponentEditAreaCalculator) : base(textBoxComponentEditAreaCalculator)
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
            // The cast assumes IsSupported returned true; any other view model type throws
            // InvalidCastException here.
            var vm = (IVariableSequenceComponentViewModel) viewModel;
            var settings = vm.Settings as IVariableSequenceSettings;
            // Settings of another type leave the view model untouched.
            if (settings == null)
                return;

            vm.ShowText = settings.GetText();
            vm.FontFamily = settings.FontFamily;
            vm.Underline = settings.Underline == Underline.UnderlineOn ? LayoutDefaults.FontUnderline : string.Empty;
            vm.FontWeight = settings.Bold == Bold.Bold ? FontWeights.Bold : FontWeights.Regular;
            vm.FontStyle = settings.Italic == Italic.Italic ? FontStyles.Italic : FontStyles.Normal;

            var fontScaleX = FontScaleMap[settings.FontWidth];
            vm.FontScaleX = fontScaleX;
            
            var isBackSideActive = viewModel.MarkerViewModel.RotatedBackSide;

            // The back-side flag is true only when the marker's back side is rotated and this
            // component sits in the Back area.
            var textOrientation = _imageSizeCalculator.CalculateOrientation(settings.Orientation, isBackSideActive && settings.Area == MarkerArea.Back);
            var fontProperties = _fontStyleFactory.CreateFor(settings, DpiSettings);
            var fontSize = _imageSizeCalculator.CalculateSize(fontProperties, vm.ShowText);
            // The cell rectangle is looked up by area, then row, then column, and the text
            // location is computed within it.
            var rectangle = viewModel.MarkerViewModel.CellsMatrix[settings.Area][settings.Row][settings.Col];
            var itemLocation = _imageSizeCalculator.CalculateTextLocation(rectangle,
                fontSize.FontHeightPx, fontSize.FontWidthPx,
                settings, textOrientation);
            // Math.Round rounds midpoints to even, so a converted size of 12.5 becomes 12.
            var fontSizeRounded = (double) System.Math.Round(settings.FontSize * DpiSettings.MillimetersToDpiFactor);
            vm.FontSize = fontSizeRounded;
            vm.EditFontSize = fontSizeRounded;

            var editHeight = fontSize.FontHeightPx;
            var editWidth = fontSize.FontWidthPx;
            var editLeft = itemLocation.ItemLeftPx;
            var editTop = itemLocation.ItemTopPx;

            vm.RotateAngle = Core.Services.OrientationHelper.OrientationToRotateAngle(textOrientation);

            vm.EditHeight = editHeight;
            vm.EditWidth = editWidth;
            vm.Height = editHeight;
            vm.Width = editWidth;
            vm.Left = editLeft;
            vm.Top = editTop;

            // This runs after the size and position are assigned, so vm already carries its new
            // values when the checks receive it. If either check reports true against the cell
            // rectangle, the warning color replaces the foreground color.
            vm.FontColor = IsTooLongText(vm, rectangle) || IsTooHighText(vm, rectangle)
                ? LayoutDefaults.ImageTooLongToPrintColor
                : vm.ForegroundColor;
        }
    }
}
