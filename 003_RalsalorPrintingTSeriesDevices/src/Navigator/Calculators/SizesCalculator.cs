/*
 * Computes text and frame geometry for markers: the size a text needs, where each text box sits,
 * whether it fits, and the border rectangle around it. CalculateTextArea feeds both text box
 * methods, which compare its result with the space left by the frame component and turn overflows
 * into validation errors. The two border methods share TopOffsetsValues for vertical placement;
 * one derives horizontal sizes from the text, the other from marker width and alignment. No state
 * is kept, so calls can come in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.ViewModels.MarkerComponents;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;
using Alignment = Norbeza.Core.Components.Enums.Alignment;
using FrameType = Norbeza.Core.Components.Enums.FrameType;
using MarginMode = Norbeza.Core.Components.Enums.MarginMode;
using Orientation = Norbeza.Core.Components.Enums.Orientation;

namespace Ralsalor.Printing.TSeriesDevices.Navigator.Calculators
{
    public class SizesCalculator : ISizesCalculator
    {
        private static readonly int[] AutoFrameWidthsByPointSize = new[]
        {
            4,5,7,8,8,8,8,8,9,9, // 10
            9,9,9,9,9,9,9,9,10,11,  // 20
            13,14,16,17,19,20,22,24}; // 28

        // without border
        private const int TextLeftMargin = 18;

        private const int MinAutoContentWidth = 96;
        private const int MaxAutoContentWidth = 1800;

        private const int AutoMinSideMargin = 24;

        private const int TwoRowOffsetFromTop = 0;
        /// <summary>
        /// Minimum gap kept between the marker top and its content; when the centred gap is
        /// smaller, TopOffsetsValues pushes the border outward instead.
        /// </summary>
        private const int TopHeightContentOffset = 6;
        private const int AutoVerticalContentOffset = 0;
        private const int AutoMinVerticalOffset = 0;
        private const int TextHeightMargin = 24;

        public AreaSize CalculateTextArea(ITextViewModel textModel, ITextBoxSettings textBoxSettings)
        {
            var text = textModel?.JoinedValue ?? string.Empty;

            var orientation = textBoxSettings.Orientation;

            var spacing = (orientation == Orientation.Vertical) ? 0 : textBoxSettings.CharSpacing;

            var defaultSymbolWidth = textBoxSettings.SymbolWidth;
            var lineHeight = textBoxSettings.CharHeight;
            var charWidth = textBoxSettings.CharWidth;

            // For Left orientation every character, icon or not, is measured with the line height,
            // and the cross size becomes the symbol width; Vertical orientation swaps the returned
            // width and height.
            var symbolWidth = orientation == Orientation.Left ? lineHeight : defaultSymbolWidth;
            var charWidthFor = orientation == Orientation.Left ? lineHeight : charWidth;

            var contentWidth = (orientation == Orientation.Left) ? defaultSymbolWidth : lineHeight;

            var width = TextWidth(text, symbolWidth, charWidthFor, spacing);

            return orientation != Orientation.Vertical
                       ? new AreaSize(width, contentWidth)
                       : new AreaSize(contentWidth, width);
        }

        private static Tuple<int, int> TopOffsetsValues(AreaSize markerPrintableArea, int markerHeight)
        {
            // Example: marker 30 and content 24 give 3, below 6, so topOffset is max(-6, -3) = -3
            // and marginTop 6; marker 40 and content 20 give 10, returned as (0, 10).
            var initOffset = (markerHeight - markerPrintableArea.Height) / 2;
            var isValidWithOffset = initOffset >= TopHeightContentOffset;

            // A negative topOffset makes the border taller than the marker, since callers compute
            // height as markerHeight - 2 * topOffset; it never goes below -6.
            var topOffset = isValidWithOffset ? 0 : Math.Max(-TopHeightContentOffset, initOffset - TopHeightContentOffset);
            var marginTop = isValidWithOffset ? initOffset : TopHeightContentOffset;

            return new Tuple<int, int>(topOffset, marginTop);
        }

        public BorderSize CalculateAutoBorderDimensionsFor(AreaSize markerPrintableArea, int markerHeight, IFrameSettings settings)
        {
            var topValues = TopOffsetsValues(markerPrintableArea, markerHeight);
            var topOffset = topValues.Item1;
            var marginTop = topValues.Item2;

            var noFrame = settings.FrameType == FrameType.NoFrame;
            var horizontalMargin = AutoMinSideMargin;
            var horizontalFrameOffset = noFrame ? 0 : 18;
            var initBorderWidth = markerPrintableArea.Width + horizontalFrameOffset * 2;
            var borderHeight = markerHeight - topOffset * 2;
            var contentWidth = initBorderWidth + horizontalMargin * 2;

            // Example: NoFrame and text width 30 give 30 + 48 = 78, under 96, so each side margin
            // becomes (96 - 30) / 2 = 33.
            if (contentWidth < MinAutoContentWidth) horizontalMargin = (MinAutoContentWidth - initBorderWidth) / 2;
            // A result over 1800 keeps the 24 margins and shrinks the border to 1800 - 48 = 1752.
            if (contentWidth > MaxAutoContentWidth) initBorderWidth = MaxAutoContentWidth - horizontalMargin * 2;
            // Left and Right both receive horizontalMargin, and the frame offset goes into
            // MarginLeft.
            return new BorderSize(initBorderWidth, borderHeight, topOffset, horizontalMargin, marginTop, horizontalFrameOffset, horizontalMargin);
        }

        public AreaSizeAndPosition CalculateEditTextBoxArea(ITextBoxSettings textBoxSettings, ITextViewModel textModel, int index, int markerHeight, int markerWidth,
            IFrameComponentViewModel frameViewModel)
        {
            var isVertical = textBoxSettings.Orientation == Orientation.Vertical;
            var isLeftAligned = textBoxSettings.Alignment == Alignment.Left;

            var frameLeft = frameViewModel.RightLeftBorderWidth;
            var frameParentLeft = frameViewModel.Left;
            var frameRight = frameViewModel.Right;
            var frameTop = frameViewModel.TopBottomBorderHeight;
            var frameParentTop = frameViewModel.Top;
            var leftOffset = frameLeft + frameParentLeft;
            var lineHeight = textBoxSettings.CharHeight;

            // Horizontal boxes span the marker minus the frame's left offset, its right value and
            // its side border; vertical boxes take the smaller marker dimension and are centred
            // horizontally.
            var width = isVertical ? Math.Min(markerHeight, markerWidth) : markerWidth - leftOffset - frameRight - frameLeft;
            var left = isVertical ? (markerWidth - width) / 2 : leftOffset;

            if (isVertical && isLeftAligned)
            {
                // Left alignment shifts a vertical box by half the difference between frame left
                // and frame right, but never left of 0.
                left = Math.Max(0, (left + (frameParentLeft - frameRight) / 2));
            }

            // Horizontal rows stack by index: frame top 4, parent top 2, line height 20 and index
            // 1 give 26. Vertical boxes are centred on the marker height.
            var top = isVertical ? (markerHeight - lineHeight) / 2 : frameTop + frameParentTop + lineHeight * index;
            var textSize = CalculateTextArea(textModel, textBoxSettings);
            // The height available shrinks by one line for each row above this one.
            var errors = AreaValidationErrorsFrom(textBoxSettings, markerHeight - index * lineHeight, textSize, width);

            return new AreaSizeAndPosition(width, lineHeight, top, left, errors);
        }

        private static List<IValidationInfo> AreaValidationErrorsFrom(ITextBoxSettings settings, int availableHeight, AreaSize textSize, int availableWidth)
        {
            var errors = new List<IValidationInfo>();
            // Comparisons are strict, so text exactly filling the space passes, and both errors
            // can be added. Vertical text swaps the error kinds, because CalculateTextArea puts
            // its run length into Height.
            if (textSize.Width > availableWidth)
            {
                errors.Add(settings.Orientation == Orientation.Vertical ? ValidationInfo.FontTooBig : ValidationInfo.TextTooLong);
            }
            if (textSize.Height > availableHeight)
            {
                errors.Add(settings.Orientation == Orientation.Vertical ? ValidationInfo.TextTooLong : ValidationInfo.FontTooBig);
            }
            return errors;
        }

        /// <summary>
        /// Calculate text area for show textbox (bigger then edit mode because there is no need for editing area)
        /// </summary>
        public AreaSizeAndPosition CalculateShowTextBoxArea(ITextBoxSettings textBoxSettings, ITextViewModel textModel, int index, int markerHeight, int markerWidth,
                                                            IFrameComponentViewModel frameViewModel)
        {
            // A null frame component counts as zero for every border and offset.
            var frameLeft = frameViewModel?.RightLeftBorderWidth ?? 0;
            var frameParentLeft = frameViewModel?.Left ?? 0;
            var frameRight = frameViewModel?.Right ?? 0;
            var frameHeight = frameViewModel?.MinFontSpaceHeight ?? 0;

            var lineHeight = textBoxSettings.CharHeight;
            var top = (markerHeight - frameHeight) / 2;
            // Boxes step right by one line height per index, so each index is a column whose width
            // is the line height.
            var left = frameLeft + frameParentLeft + lineHeight * index;
            var textSize = CalculateTextArea(textModel, textBoxSettings);
            // The width check uses what remains right of the box minus the frame's left and right;
            // the height check uses the full marker height.
            var errors = AreaValidationErrorsFrom(textBoxSettings, markerHeight, textSize, markerWidth - left - frameLeft - frameRight);

            return new AreaSizeAndPosition(lineHeight, frameHeight, top, left, errors);
        }

        public BorderSize CalculateBorderDimensionsFor(AreaSize markerPrintableArea, int markerHeight, int markerWidth, IFrameSettings settings)
        {
            var isLeftAligned = settings.Alignment == Alignment.Left;

            var topValues = TopOffsetsValues(markerPrintableArea, markerHeight);
            var topOffset = topValues.Item1;
            var marginTop = topValues.Item2;

            var horizontalFrameOffset = settings.FrameType == FrameType.NoFrame ? 0 : 18;

            int left;
            int right;
            var noMargin = settings.MarginMode == MarginMode.AutoArea;
            var initBorderWidth = markerWidth - markerPrintableArea.Width - 2 * horizontalFrameOffset;
            if (isLeftAligned)
            {
                var initLeftOffset = noMargin ? 0 : settings.Left;
                var startMargin = noMargin ? 0 : AutoMinSideMargin;
                // The Left setting is scaled by 12, so Left 2 gives 24; AutoArea forces 0 here and
                // drops the minimum margin.
                left = initLeftOffset * 12;
                right = initBorderWidth - left;

                // A right side below the minimum, including a negative one, is raised to 24, or to
                // 0 in AutoArea.
                if (right < startMargin)
                {
                    right = startMargin;
                }
            }
            else /* right aligned */
            {
                // Any alignment other than Left lands here. The index is clamped to the table's
                // last entry: marker width 60 gives (60 - 24) / 3 = 12, and widths of 105 and
                // above reach index 27.
                var maxMarginDelta = Math.Min((markerWidth - AutoMinSideMargin) / 3, AutoFrameWidthsByPointSize.Length - 1);
                var autoMargin = noMargin ? 0 : AutoFrameWidthsByPointSize[maxMarginDelta];

                var autoSideMargin = initBorderWidth / 2;
                // Both sides get half the leftover width, but no less than the table value.
                if (autoSideMargin < autoMargin)
                {
                    autoSideMargin = autoMargin;
                }

                left = autoSideMargin;
                right = autoSideMargin;
            }

            // Example with left alignment: markerWidth 200, content 100, frame 18 and Left 2 give
            // initBorderWidth 200 - 100 - 36 = 64, left 24, right 40, width 200 - 24 - 40 = 136.
            var width = markerWidth - left - right;
            var height = markerHeight - 2 * topOffset;

            return new BorderSize(width, height, topOffset, left, marginTop, horizontalFrameOffset, right);
        }

        private static int TextWidth(string text, int symbolWidth, int charWidth, int spacing)
        {
            var len = text.Length;
            // Empty text reports one character width rather than zero.
            if (len == 0)
            {
                return charWidth;
            }

            var symbols = text.ToCharArray();
            var spaces = symbols.Count(IsIconChar);
            var chars = len - spaces;

            // Spacing falls only between characters, so n characters get n - 1 gaps. Example: 3
            // characters with one icon, symbol 10, char 8, spacing 2 give 10 + 16 + 4 = 30.
            var width = spaces * symbolWidth + chars * charWidth + (len - 1) * spacing;

            return width;
        }

        private static bool IsIconChar(char symbol)
        {
            // Characters in these two code point ranges are measured with the symbol width instead
            // of the character width.
            return (symbol >= 0xE000 && symbol < 0xE100) || (symbol >= 0xE400 && symbol < 0xE500);
        }
    }
}
