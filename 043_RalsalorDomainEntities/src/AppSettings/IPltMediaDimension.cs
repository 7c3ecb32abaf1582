namespace Ralsalor.Domain.Entities.AppSettings
{
    /// <summary>
    /// Segmented overlay labels in columns with cut margins.
    /// </summary>
    public interface IPltMediaDimension : IComplexMediaDimension, IOverlayMediaDimension, IMediaDimension, ISegmentedMediaDimension
    {
        int ColumnsCount { get; set; }
        /// <summary>
        /// Margin between printable and cutable areas of the media
        /// </summary>
        double LabelMarginX { get; set; }

        /// <summary>
        /// Margin between printable and cutable areas of the media
        /// </summary>
        double LabelMarginY { get; set; }

        /// <summary>
        /// Left margin of label start position
        /// </summary>
        double LabelOffsetX { get; set; }

        /// <summary>
        /// Bottom margin of label start position
        /// </summary>
        double LabelOffsetY { get; set; }

        /// <summary>
        /// Whether content is turned when it is printed.
        /// </summary>
        bool IsRotatedOnPrint { get; set; }

        /// <summary>
        /// Marks the label as a cable label.
        /// </summary>
        bool IsCableLabel { get; set; }

        /// <summary>
        /// An integer, unlike the double label margins.
        /// </summary>
        int HeightWithLaminate { get; set; }
    }
}
