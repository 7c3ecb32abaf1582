namespace Ralsalor.Common.Models
{
    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/dd183499(v=vs.85).aspx
    /// </summary>
    public interface IFontMetrics
    {
        /// <summary>
        /// The height, in pixels, of the overall character cell which is normally based on the point size of the font. 
        /// This member correponds to the tmheight member specified by the Advanced Windows Font Metrics (AFM) file
        /// </summary>
        float EmHeightPixels { get; }

        /// <summary>
        /// The ascent, in pixels, of the font. The ascent is the distance from the origin of a character cell to the top of the character cell
        /// </summary>
        float AscentPixels { get; }

        /// <summary>
        /// The descent, in pixels, of the font. The descent is the distance from the origin of a character cell to the bottom of the character cell
        /// </summary>
        float DescentPixels { get; }

        /// <summary>
        /// This member represents the height, in pixels, of the font’s character cell
        /// </summary>
        float CellHeightPixels { get; }

        /// <summary>
        /// The amount of leading (space inside the bounds set by the tmHeight member) that the application adds between rows. 
        /// Note that this value can be 0
        /// </summary>
        float InternalLeadingPixels { get; }


        /// <summary>
        /// The line spacing, in pixels, of the font. The line spacing is the distance from the base line of one row of text to the base line of the next row
        /// </summary>
        float LineSpacingPixels { get; }

        /// <summary>
        /// The amount of extra leading (space outside the bounds set by the tmHeight member) that the application adds between rows. 
        /// Note that this value can be 0.
        /// </summary>
        float ExternalLeadingPixels { get; }

        /// <summary>
        /// Distance in % between between ascent and baseline. 
        /// 0 means at ascent, 50 means in middle, 100 means at baseline
        /// </summary>
        float RelTop { get; }

        /// <summary>
        /// Distance in % between between ascent and baseline. 
        /// 0 means at ascent 1, 100 means in baseline, 200 (100 is ascent, 100 is decent) means in middle between ascent and decent 
        /// </summary>
        float RelBaseline { get; }

        /// <summary>
        /// Distance in % between between decent and baseline (negative value)
        /// 0 means at decent, 100 means in baseline
        /// </summary>
        float RelBottom { get; }
    }
}
