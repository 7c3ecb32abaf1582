namespace Ralsalor.Domain.Entities.AppSettings
{
    /// <summary>
    /// Media whose printable area sits inside a cut area.
    /// </summary>
    public interface IEplMediaDimension : IMediaDimension
    {
        /// <summary>
        /// Margin between printable and cutable areas of the media
        /// </summary>
        double LabelMargin { get; set; }

        /// <summary>
        /// Whether content is turned when it is sent to the printer.
        /// </summary>
        bool RotatedOnPrint { get; set; }
    }
}
