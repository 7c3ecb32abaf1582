/*
 * Turns raw font measurements into values relative to the em height, so the em equals 1 and every
 * other metric is a fraction or multiple of it, while EmHeightPixels keeps the raw value.
 */
namespace Ralsalor.Common.Models
{
    public class FontMetrics : IFontMetrics
    {
        public float EmHeightPixels { get; }
        public float AscentPixels { get; }
        public float DescentPixels { get; }
        public float CellHeightPixels { get; }
        public float InternalLeadingPixels { get; }
        public float LineSpacingPixels { get; }
        public float ExternalLeadingPixels { get; }
        public float RelTop { get; }
        public float RelBaseline { get; }
        public float RelBottom { get; }

        /// <summary>
        /// Ascent 800, descent 200 and line spacing 1150 over em 1000 give cell 1.0, internal
        /// leading 0 and external leading 0.15; an em height of zero makes every ratio infinite or
        /// NaN.
        /// </summary>
        public FontMetrics(float emHeight, float ascent, float descent, float lineSpacing)
        {
            EmHeightPixels = emHeight;
            AscentPixels = ascent / EmHeightPixels;
            DescentPixels = descent / EmHeightPixels;
            CellHeightPixels = AscentPixels + DescentPixels;
            InternalLeadingPixels = CellHeightPixels - 1;
            LineSpacingPixels = lineSpacing / EmHeightPixels;
            ExternalLeadingPixels = LineSpacingPixels - CellHeightPixels;
            RelTop = InternalLeadingPixels;
            RelBaseline = AscentPixels;
            RelBottom = CellHeightPixels;
        }
    }
}
