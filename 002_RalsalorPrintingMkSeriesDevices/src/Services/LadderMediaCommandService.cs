namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    using Ralsalor.Core.Printing;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Domain.Entities.AppSettings;

    /// <summary>
    /// A class, implementing <see cref="IMediaCommandService"/> for ladder dimensions.
    /// </summary>
    public class LadderMediaCommandService : LadderMediaCommandServiceBase<ILadderMediaDimension>, IMediaCommandService
    {
        /// <summary>
        /// Determines whether a specified dimension is supported.
        /// </summary>
        /// <param name="dimension">The dimension to be tested.</param>
        /// <returns>
        /// <c>true</c> if dimension is supported; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSupported(IMediaDimension dimension) => dimension is ILadderMediaDimension;

        /// <summary>
        /// Creates the media command.
        /// </summary>
        /// <param name="markerLength">Length of the markers' sum. All markers in the collection must have the same length.</param>
        /// <param name="mediaDimension">The media dimension.</param>
        /// <param name="doubleSide">if set to <c>true</c> is on double side; otherwise, <c>false</c>.</param>
        /// <param name="contentStartHorizontalDelta">The content start horizontal delta.</param>
        /// <param name="pointDescription">The point description.</param>
        /// <param name="options">The options.</param>
        /// <returns>Media command for the job.</returns>
        public MarkerSizeData CalculateMarkerSizeData(decimal markerLength, IMediaDimension mediaDimension, bool doubleSide, decimal contentStartHorizontalDelta, PointDescription pointDescription, DeviceOptions options)
        {
            decimal markerWidth = mediaDimension.MediaHeight * 0.1m;
            // The profile length loses the Left margin at both ends.
            decimal profileWidth = CalculateProfileWidth(mediaDimension, doubleSide) - (pointDescription.Left * 2);
            // The height loses the Top margin at both edges. For example, a width of 12 and Top
            // 1.5 give 9.
            decimal height = markerWidth - (pointDescription.Top * 2);
            // The vertical offset starts from a fixed 5 and then adds the caller's delta and the
            // Top margin. For example, delta 2 and Top 1 give 8.
            decimal vOffset = 5m + contentStartHorizontalDelta + pointDescription.Top;
            // The markerLength argument and options are not used. The size comes from the media,
            // the profile width and the margins.
            return new MarkerSizeData(height, profileWidth, Strings.AppSettings_Domain_Entities_LadderDimension_Sensor, vOffset, 0, 1, 0);
        }

        /// <summary>
        /// Gets the sectors count from media dimension.
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        /// <returns>
        /// Sectors count.
        /// </returns>
        protected override int GetSectorsCount(ILadderMediaDimension dimension) => dimension.MarkerBlockSectorsCount;

        /// <summary>
        /// Gets the name of the preview template.
        /// </summary>
        /// <value>
        /// Name of the preview template.
        /// </value>
        public override string PreviewTemplateName => Strings.AppSettings_Domain_Entities_Media_Preview_Ladder;
    }
}
