/*
 * Prepares a plain text box for display. It copies font settings into the view model, measures the
 * text and places it in its grid cell. Text that does not fit is flagged with a warning color, and
 * the base class computes the edit area. The cell comes from CellsMatrix, so the frame pre-refresh
 * has to run first.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.MkSeriesDevices.Factories;
using Ralsalor.Printing.MkSeriesDevices.Services;
using FontStyle = Ralsalor.Printing.MkSeriesDevices.Services.FontStyle;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.ComponentPreRefreshServices
{
    public class TextBoxComponentPreRefreshService : TextBoxComponentPreRefreshServiceBase, IComponentPreRefreshService
    {
        private readonly IImageSizeCalculator _imageSizeCalculator;
        private readonly IFontStyleFactory _fontStyleFactory;

        public TextBoxComponentPreRefreshService(
            IImageSizeCalculator imageSizeCalculator,
            IFontStyleFactory fontStyleFactory
        )
        {
            _imageSizeCalculator = imageSizeCalculator;
            _fontStyleFactory = fontStyleFactory;
        }

        public bool IsSupported(IComponentViewModel viewModel)
        {
            // Variable sequence components also implement the text box interface, so they are
            // excluded here explicitly.
            return viewModel is ITextBoxComponentViewModel && !(viewModel is IVariableSequenceComponentViewModel);
        }

        public void PreRefresh(IComponentViewModel viewModel)
        {
            var textBoxComponent = (ITextBoxComponentViewModel)viewModel;
            var textSettings = textBoxComponent.Settings as ITextBoxSettings;
            if (textSettings == null)
            {
                return;
            }

            textBoxComponent.ShowText = textBoxComponent.Text;
            textBoxComponent.FontFamily = textSettings.FontFamily;
            // Underline is passed as a decoration name string, and is empty when the text is not
            // underlined.
            textBoxComponent.Underline = textSettings.Underline == Underline.Undelined ? "Underline" : string.Empty;
            textBoxComponent.FontWeight = textSettings.Bold == Bold.Bolded ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Regular;
            textBoxComponent.FontStyle = textSettings.Italic == Italic.Italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
            // FontScaleMap holds only Normal, Poor and Fine; any other font width throws from the
            // dictionary lookup.
            var fontScale = FontScaleMap[textSettings.FontWidth];
            textBoxComponent.FontScaleX = fontScale;
            var rotatedBackSide = textBoxComponent.MarkerViewModel.RotatedBackSide;
            // The orientation is adjusted only when the marker rotates its back side and the text
            // sits on the back area.
            var orientation = _imageSizeCalculator.CalculateOrientation(textSettings.Orientation, rotatedBackSide && textSettings.Area == MarkerArea.Back);
            var fontStyle = _fontStyleFactory.CreateFor(textSettings);
            // The measured size is that of the unscaled text; the horizontal scale is applied
            // later, in the fit checks and the edit area.
            FontArea fontSize = _imageSizeCalculator.CalculateSize(fontStyle, textBoxComponent.Text);
            var cellDimension = textBoxComponent.MarkerViewModel.CellsMatrix[textSettings.Area][textSettings.Row][textSettings.Col];
            ItemLocation textPosition = _imageSizeCalculator.CalculateTextLocation(cellDimension, fontSize.FontHeightPx, fontSize.FontWidthPx, textSettings, orientation);
            // The font size is multiplied by a fixed decimal factor and rounded with Math.Round's
            // default round-half-to-even rule; a setting of 2 gives about 23.62, so 24.
            double fontSizePts = (double)System.Math.Round(textSettings.FontSize * 11.811023622047244094488188976m);
            textBoxComponent.FontSize = fontSizePts;
            textBoxComponent.EditFontSize = fontSizePts;
            var height = fontSize.FontHeightPx;
            var width = fontSize.FontWidthPx;
            var left = textPosition.ItemLeftPx;
            var top = textPosition.ItemTopPx;
            textBoxComponent.RotateAngle = OrientationHelper.OrientationToRotateAngle(orientation);
            textBoxComponent.EditHeight = height;
            textBoxComponent.EditWidth = width;
            textBoxComponent.Height = height;
            textBoxComponent.Width = width;
            textBoxComponent.Left = left;
            textBoxComponent.Top = top;
            // Width, Height and RotateAngle are assigned first because both fit checks read them;
            // text too wide or too high for its cell gets TooLongTextColor.
            textBoxComponent.FontColor = IsTooLongText(textBoxComponent, cellDimension)
                                         || IsTooHighText(textBoxComponent, cellDimension)
                ? TooLongTextColor
                : textBoxComponent.ForegroundColor;

            // Runs last because it reads the final Width, Height, Left and Top.
            UpdateComponentEditArea(textBoxComponent, orientation, cellDimension, fontScale);
        }
    }
}
