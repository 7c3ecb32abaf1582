namespace Ralsalor.Common.Models
{
    /// <summary>
    /// Media settings model.
    /// </summary>
    public interface IMediaSettings
    {
        /// <summary>
        /// Height in dots
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Margin left in dots
        /// </summary>
        int MarginLeft { get; }

        /// <summary>
        /// Margin top in dots.
        /// </summary>
        int MarginTop { get; }

        /// <summary>
        /// Scale settings for X-axis.
        /// </summary>
        decimal ScaleLength { get; }

        /// <summary>
        /// Scale settings for Y-axis.
        /// </summary>
        decimal ScaleHeight { get; }

        /// <summary>
        /// Flag if is autosize on
        /// </summary>
        bool IsAutoSize { get; set; }

        /// <summary>
        /// Resolution Model
        /// </summary>
        IResolution Resolution { get;}
    }
}
