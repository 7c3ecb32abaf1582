/*
 * Brings a text box component view model in line with its settings before it is redrawn in the
 * navigator. PreRefresh reads the text through the first data-source reader that accepts the
 * settings. It copies the font family, weight, style, underline and width scale, sizes the font,
 * and auto-sizes it when the size is zero. It then measures the text and places it in its cell as
 * adjusted by the cell dimension builder. Overflowing text is coloured red, and directly editable
 * components get their edit area recomputed by the base class. Callers are expected to check
 * IsSupported first.
 */
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.GridReliant.Factories;
using Ralsalor.Printing.GridReliant.Services;
using Bold = Norbeza.Core.Components.Enums.Bold;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;
using Italic = Norbeza.Core.Components.Enums.Italic;
using Orientation = Norbeza.Core.Components.Enums.Orientation;
using Underline = Norbeza.Core.Components.Enums.Underline;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
    public partial class TextBoxComponentPreRefreshService : TextBoxComponentPreRefreshServiceBase, IComponentPreRefreshService
    {
        /// <summary>
        /// The text decoration name the text box view binds for underlined text.
        /// </summary>
        private const string UnderlineChar = "Underline";

        private readonly IImageSizeCalculator _imageSizeCalculator;
        private readonly IFontStyleFactory _fontStyleFactory;
        /// <summary>
        /// Tried in array order; the first reader that supports the data source wins, so
        /// registration order decides which reader handles overlapping sources.
        /// </summary>
        private readonly IComponentDataSourceReader[] _componentDataSourceReaders;
        private readonly ITextLinesInformationViewModelFactory _textLinesInformationViewModelFactory;
        private readonly ICellDimensionBuilder _cellDimensionBuilder;
        private readonly ITextBoxComponentAutoSizeCalculator _textBoxComponentAutoSizeCalculator;

        /// <summary>
        /// Divides the pixel font size in PreRefresh; a rounded size of 18 with a height ratio of 1
        /// gives 18 / 1.125 = 16.
        /// </summary>
        private const float ExpectedFontToNormalRatio = 1.125f;

        public TextBoxComponentPreRefreshService(IImageSizeCalculator imageSizeCalculator,
            IFontStyleFactory fontStyleFactory,
            IEditComponentEditAreaCalculator editComponentEditAreaCalculator,
            IComponentDataSourceReader[] componentDataSourceReaders,
            ITextLinesInformationViewModelFactory textLinesInformationViewModelFactory,
            ICellDimensionBuilder cellDimensionBuilder,
            ITextBoxComponentAutoSizeCalculator textBoxComponentAutoSizeCalculator)
            : base(editComponentEditAreaCalculator)
        {
            _imageSizeCalculator = imageSizeCalculator;
            _fontStyleFactory = fontStyleFactory;
            _componentDataSourceReaders = componentDataSourceReaders;
            _textLinesInformationViewModelFactory = textLinesInformationViewModelFactory;
            _cellDimensionBuilder = cellDimensionBuilder;
            _textBoxComponentAutoSizeCalculator = textBoxComponentAutoSizeCalculator;
        }

        public bool IsSupported(IComponentViewModel viewModel)
        {
            return viewModel is ITextBoxComponentViewModel;
        }

        public void PreRefresh(IComponentViewModel viewModel)
        {
            // The cast throws InvalidCastException for any other view model, so this relies on
            // IsSupported having returned true.
            var textBoxComponent = (ITextBoxComponentViewModel)viewModel;

            // Settings of another type, or no matching data-source reader, leave the component
            // unchanged.
            if (!(viewModel.Settings is ITextBoxSettings textBoxSettings))
                return;

            var textBoxComponentDataStrategy = _componentDataSourceReaders
                .FirstOrDefault(s => s.IsSupported(textBoxSettings.DataSource));

            if (textBoxComponentDataStrategy == null)
                return;

            var showTextFromDataSource = textBoxComponentDataStrategy.Read(
                textBoxSettings.DataSource, textBoxComponent);

            // ShowText is only touched when the content differs, so unchanged text keeps its
            // current instance.
            if (!AreEqual(showTextFromDataSource, textBoxComponent.ShowText))
            {
                if (textBoxComponent.ShowText == null || showTextFromDataSource == null)
                {
                    textBoxComponent.ShowText = showTextFromDataSource;
                }
                else
                {
                    // Copies the new inlines into the existing text object instead of replacing
                    // it, so anything holding the current ShowText sees the update.
                    textBoxComponent.ShowText.InlineContent.Clear();
                    textBoxComponent.ShowText.InlineContent.AddRange(showTextFromDataSource.InlineContent);
                }
            }

            textBoxComponent.FontFamily = textBoxSettings.FontFamily;
            textBoxComponent.Underline = textBoxSettings.Underline == Underline.On ? UnderlineChar : string.Empty;
            textBoxComponent.FontWeight = textBoxSettings.Bold == Bold.On ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Regular;
            textBoxComponent.FontStyle = textBoxSettings.Italic == Italic.On ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;

            // Throws KeyNotFoundException for a font width outside Standard, SemiNarrow and Narrow.
            var scale = FontScaleMap[textBoxSettings.FontWidth];
            textBoxComponent.FontScaleX = scale;

            // The back-side rotation flag only counts for text placed in the back area.
            bool isBack = textBoxComponent.MarkerViewModel.RotatedBackSide;
            Orientation textOrientation =
                _imageSizeCalculator.CalculateOrientation(textBoxSettings.Orientation,
                    isBack && textBoxSettings.Area == MarkerArea.Back);

            var cellDimension = textBoxComponent.MarkerViewModel
                .CellsMatrix[textBoxSettings.Area][textBoxSettings.Row][textBoxSettings.Col];

            var markerComponents = textBoxComponent.MarkerViewModel.GetComponentsSettings()
                .OfType<IGridComponentSettings>()
                .ToList();

            // The cell is recomputed against all grid components of the marker, and this enlarged
            // area drives placement, overflow checks and the edit area.
            var enlargedCellDimensions = _cellDimensionBuilder.CreateFor(cellDimension, textBoxSettings, markerComponents);

            var textFont = _fontStyleFactory.CreateFor(textBoxSettings, Resolution);

            // A size of zero triggers auto-sizing: the calculator derives a size from the text,
            // font, enlarged cell and whether the marker is automatic, and the result replaces the
            // zero.
            if(textFont.FontSizeInMm == 0)
            {
                var isAutoMarker = textBoxComponent.MarkerViewModel.IsAuto;
                var autoSizeFont = _textBoxComponentAutoSizeCalculator.RecalculateFontSize(textBoxSettings,
                                                                                   showTextFromDataSource,
                                                                                   textFont,
                                                                                   enlargedCellDimensions,
                                                                                   isAutoMarker);
                textFont.FontSizeInMm = (double)autoSizeFont;
            }

            var textSize = _imageSizeCalculator.CalculateTextSize(textBoxComponent.Model, textFont);

            // Ratio of actual to reserved text height, used below to scale the displayed font
            // size.
            var heightRatio = textSize.CalculateActualToReservedRatio();
            var textLocation = _imageSizeCalculator.CalculateTextLocation(
                enlargedCellDimensions,
                (int)System.Math.Ceiling(textSize.Height), (int)System.Math.Ceiling(textSize.Width),
                textBoxSettings,
                textOrientation);

            // The millimetre size is converted to pixels and rounded before scaling. With 3 mm and
            // a factor of 6 the size is 18, and a height ratio of 0.9 then gives 18 × 0.9 / 1.125
            // = 14.4.
            var fontSize = System.Math.Round(textFont.FontSizeInMm * (double)Resolution.MillimetersToDpiFactor);
            textBoxComponent.FontSize = fontSize * heightRatio / ExpectedFontToNormalRatio;
            textBoxComponent.EditFontSize = fontSize * heightRatio / ExpectedFontToNormalRatio;
            // Sizes are rounded up to whole pixels so a fractional measurement is not cut off.
            var height = (int)System.Math.Ceiling(textSize.Height);
            var width = (int)System.Math.Ceiling(textSize.Width);
            var left = textLocation.ItemLeftPx;
            var top = textLocation.ItemTopPx;

            textBoxComponent.RotateAngle = OrientationHelper.OrientationToRotateAngle(textOrientation);
            // These edit sizes last only for components whose reader is not directly editable;
            // otherwise UpdateComponentEditArea overwrites them.
            textBoxComponent.EditHeight = (int)System.Math.Ceiling(textSize.Height);
            textBoxComponent.EditWidth = width;
            textBoxComponent.EditPageWidth = width;
            textBoxComponent.Height = height;
            textBoxComponent.Width = width;
            textBoxComponent.Left = left;
            textBoxComponent.Top = top;

            // Both checks read the Width, Height and RotateAngle just assigned, so they must run
            // after those assignments.
            bool shouldPrintInRedColor =
                IsTooLongText(textBoxComponent, enlargedCellDimensions) ||
                IsTooHighText(textBoxComponent, enlargedCellDimensions);

            textBoxComponent.FontColor = shouldPrintInRedColor
                ? TooLongTextColor
                : textBoxComponent.ForegroundColor;

            textBoxComponent.TextLines = _textLinesInformationViewModelFactory.CreateFor(textSize,
                textBoxSettings);

            // Components fed by a reader that is not directly editable keep the edit area derived
            // from the text size.
            if (textBoxComponentDataStrategy.IsNotDirectlyEditable)
                return;

            UpdateComponentEditArea(textBoxComponent, textOrientation, enlargedCellDimensions, scale);
        }

        /// <summary>
        /// Two nulls are equal and a null x never equals a non-null y; otherwise ContentEquals
        /// decides.
        /// </summary>
        private static bool AreEqual(ITextViewModel x, ITextViewModel y)
        {
            if (x == null)
                return y == null;

            return x.ContentEquals(y);
        }
    }
}
