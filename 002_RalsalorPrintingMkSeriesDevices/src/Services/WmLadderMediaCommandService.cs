namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    using Ralsalor.Core.Printing;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Domain.Entities.AppSettings;

    /// <summary>
    /// A class, implementing <see cref="IMediaCommandService" /> for WmLadder dimensions.
    /// </summary>
    public class WmLadderMediaCommandService : LadderMediaCommandServiceBase<IWmLadderMediaDimension>, IMediaCommandService
    {
        /// <summary>
        /// Determines whether a specified dimension is supported.
        /// </summary>
        /// <param name="dimension">The dimension to be tested.</param>
        /// <returns>
        ///   <c>true</c> if dimension is supported; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSupported(IMediaDimension dimension) => dimension is IWmLadderMediaDimension;

        /// <summary>
        /// Creates the media command.
        /// </summary>
        /// <param name="markerLength">Length of the markers' sum. All markers in the collection must have the same length.</param>
        /// <param name="mediaDimension">The media dimension.</param>
        /// <param name="doubleSide">if set to <c>true</c> is on double side; otherwise, <c>false</c>.</param>
        /// <param name="contentStartHorizontalDelta">The content start horizontal delta.</param>
        /// <param name="pointDescription">The point description.</param>
        /// <param name="options">The options.</param>
        /// <returns>
        /// Media command for the job.
        /// </returns>
        public MarkerSizeData CalculateMarkerSizeData(decimal markerLength, IMediaDimension mediaDimension, bool doubleSide, decimal contentStartHorizontalDelta, PointDescription pointDescription, DeviceOptions options)
        {
            var wmLadder = (IWmLadderMediaDimension)mediaDimension;
            var markerWidth = mediaDimension.MediaHeight * 0.1m;
            // The profile length loses the Left margin at both ends. For example, a profile width
            // of 50 and Left 2 give 46.
            var profileMarkerLength = CalculateProfileWidth(mediaDimension, doubleSide) - (pointDescription.Left * 2);
            // The printable height loses the Top margin at both edges. For example, a width of 10
            // and Top 1 give 8.
            var height = markerWidth - (pointDescription.Top * 2);

            // The offset adds the caller's delta, the Top margin, the marker block void (stored in
            // tenths) and the media's own Offset.
            var offset = contentStartHorizontalDelta
                + pointDescription.Top
                + (wmLadder.MarkerBlockVoid * 0.1m)
                + (decimal)wmLadder.Offset;

            // The sensor comes from the base class for this dimension, not from a fixed string.
            var sensor = DetermineSensor(mediaDimension);

            return new MarkerSizeData(height, profileMarkerLength, sensor, offset, 0, 1, 0);
        }

        /// <summary>
        /// Gets the sectors count from media dimension.
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        /// <returns>
        /// Sectors count.
        /// </returns>
        protected override int GetSectorsCount(IWmLadderMediaDimension dimension) => dimension.MarkerBlockSectorsCount;

        /// <summary>
        /// Gets the name of the preview template.
        /// </summary>
        /// <value>
        /// Name of the preview template.
        /// </value>
        public override string PreviewTemplateName => Strings.AppSettings_Domain_Entities_Media_Preview_Emboss;
    }
}
