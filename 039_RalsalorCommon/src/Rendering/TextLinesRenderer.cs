/*
 * Draws measured text lines onto graphics already positioned for the component. Each line is
 * shifted by its alignment, and its runs are drawn in turn, each advancing the origin by its
 * inline width; the graphics then move down to the next line. Runs are drawn as paths when the
 * rendering info service asks for bounding boxes, and as strings otherwise. Per-line and per-run
 * changes are restored, but the downward moves accumulate and are left for the caller to restore.
 */
using Ralsalor.Common.Enums;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;

namespace Ralsalor.Common.Rendering
{
    public class TextLinesRenderer : ITextLinesRenderer
    {
        private readonly IRenderingInfoService _renderingInfoService;
        private readonly IDetermineAlignmentService _determineAlignmentService;

        public TextLinesRenderer(IRenderingInfoService renderingInfoService,
            IDetermineAlignmentService determineAlignmentService)
        {
            _renderingInfoService = renderingInfoService;
            _determineAlignmentService = determineAlignmentService;
        }

        public void Render(IGraphicsWrapper graphics, ITextBoxSettings settings, IComponentPosition position, ITextLinesInformation textLinesInformation)
        {
            for (var i = 0; i < textLinesInformation.Count; i++)
            {
                var textLineInformation = textLinesInformation[i];

                var originalGraphicsState = graphics.Save();

                // The offset is recomputed for each line so that each line aligns within the
                // component's full width.
                var lineOffset = DetermineLineOffset(position.Width, textLineInformation.Width, settings.Alignment, settings.VAlignment, settings.Orientation);
                graphics.TranslateTransform(lineOffset, 0);

                foreach (var textInformation in textLineInformation)
                {
                    // Only runs in the middle position are drawn aligned to the baseline.
                    var alignToBaseline = textInformation.Position == TextPositions.Middle;

                    var original = graphics.Save();
                    var dx = -textLineInformation.X;
                    // dx and dy cancel the line's own X and Y origin, shift by the run's baseline
                    // offset and add its script offset.
                    var dy = -textLineInformation.Y - textInformation.BaselineOffset + textInformation.ScriptOffset;

                    // Exact equality matches only runs flagged as both Symbol and Subscript with
                    // no other flags. These shift by the difference between the font's and the
                    // symbol's cell heights, multiplied by the font size in pixels (millimetres
                    // times the millimetre-to-dpi factor).
                    if (textInformation.Type == (TextTypes.Symbol | TextTypes.Subscript))
                    {
                        var fontPixels = textInformation.FontStyle.FontSizeInMm * (double)textInformation.FontStyle.Resolution.MillimetersToDpiFactor;
                        dy += (textInformation.FontMetrics.CellHeightPixels -
                              textInformation.SymbolMetrics.CellHeightPixels) * fontPixels;
                    }

                    var rectangle = new GraphicsRect(dx, dy, textInformation.Width, textInformation.Height);

                    if (_renderingInfoService.UseBoundingBox)
                    {
                        graphics.DrawStringPath(textInformation, rectangle, alignToBaseline, true);
                    }
                    else
                    {
                        Adjust(graphics, textInformation);
                        graphics.DrawString(textInformation, rectangle, alignToBaseline, false);
                    }

                    graphics.Restore(original);
                    // Advancing after Restore keeps the run's own translations out of the
                    // accumulated position.
                    graphics.TranslateTransform(textInformation.InlineWidth, 0);
                }

                graphics.Restore(originalGraphicsState);

                var interline = textLineInformation.Height;
                // The interline gap is added only between lines. With heights 20 and 20 and
                // interline 5, the second line starts 25 below the first, and the origin ends 45
                // below the start.
                if (textLinesInformation.Count > 1 && i < textLinesInformation.Count - 1)
                {
                    interline += textLinesInformation.Interline;
                }

                graphics.TranslateTransform(0, interline);
            }
        }

        private double DetermineLineOffset(float totalWidth, double lineWidth, Alignment alignment, VAlignment vAlignment, Orientation orientation)
        {
            var aligmentMode = _determineAlignmentService.DetermineFor(alignment, vAlignment, orientation);

            // Any mode other than Left or Right centres the line. With a total width of 100 and a
            // line of 60, Right gives 40 and the default gives 20.
            switch (aligmentMode)
            {
                case Alignment.Left:
                    return 0;

                case Alignment.Right:
                    return totalWidth - lineWidth;

                default:
                    return (totalWidth - lineWidth) / 2;
            }
        }

        /// <summary>
        /// Only the last run is shifted: symbols move by the negative of their bounding box X, and
        /// other runs by 0. The caller's Restore undoes the shift after drawing.
        /// </summary>
        private static void Adjust(IGraphicsWrapper graphics, ITextInformation textInformation)
        {
            if (textInformation.Position != TextPositions.Last)
            {
                return;
            }

            var right = textInformation.Type.HasFlag(TextTypes.Symbol) ? -textInformation.BoundingBox.X : 0;

            graphics.TranslateTransform((float)right, 0);        
        }
    }
}
