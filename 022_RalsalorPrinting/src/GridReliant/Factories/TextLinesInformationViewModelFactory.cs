/*
 * Wraps text line data in a view model and sets a margin on every line that places it inside the
 * text box. The horizontal part comes from the alignment chosen by the alignment service, measured
 * against the whole block's width and corrected by the line's own X. The vertical part combines a
 * leading value that is half the first text's external leading for the first line and double that
 * afterwards, the line's largest baseline offset unless bounding-box rendering is on, and the
 * line's own Y.
 */
using Ralsalor.Core.ViewModels;
using Ralsalor.Common.Services;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System.Linq;
using System;
using Norbeza.Core.Components.Enums;
using Ralsalor.Printing.GridReliant.ViewModel;

namespace Ralsalor.Printing.GridReliant.Factories
{
    public class TextLinesInformationViewModelFactory : ITextLinesInformationViewModelFactory
    {
        private readonly IRenderingInfoService _renderingInfoService;
        private readonly IDetermineAlignmentService _alignmentService;

        public TextLinesInformationViewModelFactory(IRenderingInfoService renderingInfoService, IDetermineAlignmentService determineAlignmentService)
        {
            _renderingInfoService = renderingInfoService;
            _alignmentService = determineAlignmentService;
        }

        public ITextLinesInformationViewModel CreateFor(Common.Models.ITextLinesInformation textLinesInformation, ITextBoxSettings settings)
        {
            var textLinesInformationViewModel = new TextLinesInformationViewModel(textLinesInformation);
            // With no lines, or a first line with no texts, the half leading is 0 and every
            // leading term below stays 0.
            var firstLine = textLinesInformationViewModel.Lines.FirstOrDefault();
            var firstTextInformation = firstLine?.Texts.FirstOrDefault();
            // Only the first text of the first line sets the leading for the whole block; e.g.
            // FontExternalLeading 4 gives a half leading of 2.
            var firstLineHalfLeading = firstTextInformation == null ? 0 : firstTextInformation.FontExternalLeading / 2;

            var maxSuperscriptExternalLeading = firstLineHalfLeading;

            foreach (var textLineInformationviewModel in textLinesInformationViewModel.Lines)
            {
                // With bounding-box rendering the baseline offset is ignored; otherwise the
                // largest offset in the line lifts it up. A line with no texts has an offset of
                // 0 in that case.
                var maximum = _renderingInfoService.UseBoundingBox
                              ? 0
                              : textLineInformationviewModel.Texts.Select(t => t.BaselineOffset).DefaultIfEmpty().Max();

                var alignHorizontalOffset = CalculateAlignHorizontalOffset(settings, textLinesInformationViewModel.Width, textLineInformationviewModel.Width);

                // Left is the aligned offset minus the line's X, e.g. offset 20 and X 3 give 17;
                // top is negative, e.g. leading 2, baseline offset 1 and Y 20 give -23.
                textLineInformationviewModel.LineMargin = new System.Windows.Thickness(alignHorizontalOffset - textLineInformationviewModel.X,
                                                                                       -maxSuperscriptExternalLeading - maximum - textLineInformationviewModel.Y,
                                                                                       0,
                                                                                       0);

                // After the first line this doubles the leading once, e.g. 2 becomes 4; from then
                // on it no longer equals the half leading, so later lines all use 4. With a half
                // leading of 0 it adds nothing.
                if (maxSuperscriptExternalLeading.Equals(firstLineHalfLeading))
                {
                    maxSuperscriptExternalLeading += firstLineHalfLeading;
                }
            }

            return textLinesInformationViewModel;
        }

        /// <summary>
        /// Called once per line with the same settings, so the alignment is looked up again on each
        /// call.
        /// </summary>
        private double CalculateAlignHorizontalOffset(IGridComponentSettings settings, double gridWidth, double lineWidth)
        {
            var alignment = _alignmentService.DetermineFor(settings.Alignment, settings.VAlignment, settings.Orientation);
            switch (alignment)
            {
                // Center and Justify both center the line; e.g. grid width 100 and line width 60
                // give 20, Right gives 40, and any other alignment gives 0.
                case Alignment.Center:
                case Alignment.Justify:
                    return (gridWidth - lineWidth) / 2;
                case Alignment.Right:
                    return gridWidth - lineWidth;
                default: //Left and others
                    return 0;
            }
        }
    }
}
