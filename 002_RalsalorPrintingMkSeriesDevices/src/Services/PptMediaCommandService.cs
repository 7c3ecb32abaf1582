namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Ralsalor.Core;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Core.Printing;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Domain.Entities.AppSettings;

    /// <summary>
    /// A class, implementing <see cref="IMediaCommandService"/> for PPT dimensions.
    /// </summary>
    public class PptMediaCommandService : MediaCommandServiceBase, IMediaCommandService
    {
        /// <summary>
        /// Determines whether a specified dimension is supported.
        /// </summary>
        /// <param name="dimension">The dimension to be tested.</param>
        /// <returns>
        /// <c>true</c> if dimension is supported; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSupported(IMediaDimension dimension) => dimension is IPptMediaDimension;

        /// <summary>
        /// This returns the width in marker units, doubled for double-sided printing. For example,
        /// 300 gives 30 for one side and 60 for two.
        /// </summary>
        private static decimal GetWidth(IMediaDimension ppt, bool doubleSide)
        {
            decimal w = ppt.MediaWidth * 0.1m;
            if (doubleSide)
            {
                w *= 2m;
            }

            return w;
        }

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
            // The cast throws for any other dimension type, so IsSupported must pass first.
            IPptMediaDimension ppt = (IPptMediaDimension)mediaDimension;

            decimal markerLen = GetWidth(mediaDimension, doubleSide);
            // This is integer division, so any remainder is dropped before the value is passed on.
            // For example, a MediaHeight of 125 gives 12, not 12.5.
            int markerWidth = mediaDimension.MediaHeight / 10;
            // The media's displacements are stored in tenths, like its width and height.
            decimal horizontalDisplacement = ppt.HorizontalDisplacement * 0.1m;
            // The vertical displacement combines the caller's delta, the point's LeftOffset and
            // the media's own vertical displacement.
            decimal verticalDisplacement = contentStartHorizontalDelta + (pointDescription.LeftOffset) + (ppt.VerticalDisplacement * 0.1m);

            // When the DMLP option flag is set, the horizontal displacement is mirrored. Any other
            // flags in options do not affect it.
            if ((options & DeviceOptions.InvertedHorizontalDisplacement) == DeviceOptions.InvertedHorizontalDisplacement)
            {
                horizontalDisplacement *= -1;
            }

            MarkerDisplacement markerDisplacement = new MarkerDisplacement(horizontalDisplacement, verticalDisplacement);
            // The markerLength argument is not used here.
            return new MarkerSizeData(markerWidth, markerLen, Strings.AppSettings_Domain_Entities_PptDimension_Sensor_SDX, markerDisplacement, 0, 1, 0m);
        }

        /// <summary>
        /// Calculates the marker content data.
        /// </summary>
        /// <param name="pointDescription">The point description.</param>
        /// <param name="mediaDimension">The media dimension.</param>
        /// <param name="doubleSide">if set to <c>true</c> is on double side; otherwise, <c>false</c>.</param>
        /// <param name="markerNumber">The marker number.</param>
        /// <param name="markerArea">The marker area.</param>
        /// <param name="markerLengthAdjustment">The marker length adjustment.</param>
        /// <returns>
        /// Media command for the job.
        /// </returns>
        public MarkerContentData CalculateMarkerContentData(PointDescription pointDescription, IMediaDimension mediaDimension, bool doubleSide, int markerNumber, int markerArea, decimal markerLengthAdjustment)
        {
            // Spacing is Left times markerLengthAdjustment divided by 100. An adjustment of 0 adds
            // nothing.
            decimal spacing = (pointDescription.Left * markerLengthAdjustment / 100);
            decimal horizontalAddress = mediaDimension.MediaWidth * 0.1m;
            decimal verticalAddress = mediaDimension.MediaHeight * 0.1m;
            // The position is measured back from the far edges, to match the 180-degree rotation.
            decimal horizontalDelta = horizontalAddress - pointDescription.Left + pointDescription.TopOffset;
            decimal verticalDelta = verticalAddress - pointDescription.Top + spacing + pointDescription.LeftOffset;

            // On the back side, the horizontal position is measured from the end of the doubled
            // length.
            if (doubleSide && markerArea == MarkerArea.Back)
            {
                horizontalDelta = (horizontalAddress * 2) - pointDescription.Left + pointDescription.TopOffset;
            }

            return new MarkerContentData(horizontalDelta, verticalDelta, 180);
        }

        /// <summary>
        /// Calculates the scale data for the marker.
        /// </summary>
        /// <param name="mediaDimension">The media dimension.</param>
        /// <param name="profileLength">Length of the profile.</param>
        /// <returns>
        /// Marker scale dimensions.
        /// </returns>
        public MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength) => new MarkerScaleData(100, 100);

        /// <summary>
        /// Calculate the length of the media, after the job has been completed.
        /// </summary>
        /// <param name="mediaDimension">The media dimension.</param>
        /// <param name="markers">The list of markers.</param>
        /// <param name="copies">The copies.</param>
        /// <param name="sortingMode">The sorting mode.</param>
        /// <returns>
        /// Length in centimeters.
        /// </returns>
        public decimal CalculateExpectedMediaLengthInCentimeters(
            IMediaDimension mediaDimension,
            IList<IMarker> markers,
            int copies,
            SortingMode sortingMode)
        {
            // This is integer division, so the height is truncated. For example, a MediaHeight of
            // 125 gives 12.
            var markerHeight = mediaDimension.MediaHeight / 10;

            // Each copy uses the truncated height plus a fixed 7, whatever the marker's own
            // length. For example, height 12, 3 copies of one marker and copies 2 give (19*3)*2/10
            // = 11.4 cm. An empty list gives 0.
            return markers.Sum(x => (markerHeight + 7m) * x.NumberOfCopies) * copies / 10m;
        }

        /// <summary>
        /// Gets the rotate angle for the preview.
        /// </summary>
        /// <param name="mediaDimension">The media dimension.</param>
        /// <returns>
        /// Preview rotate angle.
        /// </returns>
        public int GetPreviewRotateAngle(IMediaDimension mediaDimension) => 90;

        /// <summary>
        /// Gets the margin of the preview label.
        /// </summary>
        /// <param name="mediaDimension">The media dimension.</param>
        /// <param name="scale">The scale.</param>
        /// <returns>
        /// Preview label margin.
        /// </returns>
        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale) => new Thickness(0, 0, 24 * scale, 0);

        /// <summary>
        /// Split even, odd, front and back markers into groups that can be printed together in parallel.
        /// </summary>
        /// <param name="markers">The markers.</param>
        /// <param name="mediaDimension">The media dimension.</param>
        /// <returns>
        /// List of lists of parallel markers list.
        /// </returns>
        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension) => markers.Select(x => (IList<IMarker>)new List<IMarker> { x }).ToList();

        /// <summary>
        /// Gets the name of the preview template.
        /// </summary>
        /// <value>
        /// Name of the preview template.
        /// </value>
        public override string PreviewTemplateName => Strings.AppSettings_Domain_Entities_Media_Preview_Ppt;
    }
}
