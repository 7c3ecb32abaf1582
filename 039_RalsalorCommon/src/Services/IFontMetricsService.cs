using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    /// <summary>
    /// Gets font metrics
    /// </summary>
    public interface IFontMetricsService
    {
        /// <summary>
        /// Gets ascent in pixels for specific font - https://msdn.microsoft.com/en-us/library/windows/desktop/dd145038(v=vs.85).aspx
        /// </summary>
        double GetAscent(string fontFamily, double fontSize, IFontStyle fontStyle);

        /// <summary>
        /// Gets descent in pixels for specific font - https://msdn.microsoft.com/en-us/library/windows/desktop/dd145037(v=vs.85).aspx
        /// </summary>
        double GetDescent(string fontFamily, double fontSize, IFontStyle fontStyle);

        /// <summary>
        /// Gets internal leading in pixels for specific font - https://msdn.microsoft.com/en-us/library/windows/desktop/dd145039(v=vs.85).aspx
        /// </summary>
        double GetInternalLeading(string fontFamily, double fontSize, IFontStyle fontStyle);

        /// <summary>
        /// Gets all metrics for specific font
        /// </summary>
        FontMetrics GetFor(string fontFamily, double fontSize, IFontStyle fontStyle);
    }
}
