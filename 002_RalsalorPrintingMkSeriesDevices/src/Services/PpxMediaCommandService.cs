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
    /// A class, implementing <see cref="IMediaCommandService" /> for PPX dimensions.
    /// </summary>
    public class PpxMediaCommandService : MediaCommandServiceBase, IMediaCommandService
    {
        /// <summary>
        /// Determines whether a specified dimension is supported.
        /// </summary>
        /// <param name="dimension">The dimension to be tested.</param>
        /// <returns>
        /// <c>true</c> if dimension is supported; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSupported(IMediaDimension dimension) => dimension is IPpxMediaDimension;

        /// <summary>
        /// Unlike the other media, the length here follows MediaHeight, and it doubles for
        /// double-sided jobs. For example, a height of 400 gives 40 or 80.
        /// </summary>
        private static decimal GetWidth(IMediaDimension ppx, bool doubleSide)
        {
            decimal w = ppx.MediaHeight * 0.1m;
            if (doubleSide)
            {
                return w * 2m;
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
            IPpxMediaDimension ppx = (IPpxMediaDimension)mediaDimension;
            decimal markerLen = GetWidth(mediaDimension, doubleSide);
            // The marker width is the scaled media width plus OffsetY. For example, width 60 and
            // OffsetY 1 give 7.
            decimal markerWidth = (mediaDimension.MediaWidth * 0.1m) + (decimal)ppx.OffsetY;
            // Only the caller's delta is used as the offset. The markerLength argument and
            // pointDescription are not used.
            decimal sOffset = contentStartHorizontalDelta;

            return new MarkerSizeData(markerWidth, markerLen, Strings.AppSettings_Domain_Entities_PpxDimension_Sensor_SDX, sOffset, 0, 1, 0m);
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
            // The cast throws for any other dimension type. IsReversed selects between two
            // placements with opposite rotations.
            IPpxMediaDimension ppqDimension = (IPpxMediaDimension)mediaDimension;
            if (ppqDimension.IsReversed)
            {
                return GenerateContentDataForReversedMedia(pointDescription, ppqDimension, doubleSide, markerArea, markerLengthAdjustment);
            }

            return GenerateContentDataForMedia(pointDescription, ppqDimension, doubleSide, markerArea, markerLengthAdjustment);
        }

        private static MarkerContentData GenerateContentDataForMedia(PointDescription pointDescription, IPpxMediaDimension mediaDimension, bool doubleSide, int markerArea, decimal markerLengthAdjustment)
        {
            const int angle = 270;
            // Spacing is Left times markerLengthAdjustment divided by 100. It is added along the
            // vertical axis.
            decimal spacing = (pointDescription.Left * markerLengthAdjustment / 100);
            // The single-side length, which is MediaHeight scaled by 0.1, is the far edge that Top
            // is measured from under the 270-degree rotation.
            decimal verticalAddress = GetWidth(mediaDimension, false);
            decimal horizontalDelta = verticalAddress - pointDescription.Top + pointDescription.TopOffset;
            // Along the vertical axis, Left is measured forward from the start and shifted by the
            // media's OffsetY.
            decimal verticalDelta = pointDescription.Left + spacing + pointDescription.LeftOffset + (decimal)mediaDimension.OffsetY;

            if (doubleSide && markerArea == MarkerArea.Back)
            {
                // On the back of a double-sided marker, Top is measured from the end of the
                // doubled length.
                horizontalDelta = GetWidth(mediaDimension, true) - pointDescription.Top + pointDescription.TopOffset;
            }

            return new MarkerContentData(horizontalDelta, verticalDelta, angle);
        }

        private static MarkerContentData GenerateContentDataForReversedMedia(PointDescription pointDescription, IPpxMediaDimension mediaDimension, bool doubleSide, int markerArea, decimal markerLengthAdjustment)
        {
            const int angle = 90;
            decimal spacing = (pointDescription.Left * markerLengthAdjustment / 100);
            decimal horizontalAddress = mediaDimension.MediaWidth * 0.1m;
            // With the 90-degree rotation, Top is measured forward from the start rather than back
            // from the far edge.
            decimal horizontalDelta = pointDescription.Top + pointDescription.TopOffset;
            // Here Left is measured back from the scaled media width, the mirror of the normal
            // placement.
            decimal verticalDelta = horizontalAddress - pointDescription.Left + pointDescription.LeftOffset + (decimal)mediaDimension.OffsetY + spacing;

            if (doubleSide && markerArea == MarkerArea.Back)
            {
                // On the back side, Top is measured forward from the single-side length, so back
                // content sits in the second half of the doubled marker.
                horizontalDelta = GetWidth(mediaDimension, false) + pointDescription.Top + pointDescription.TopOffset;
            }

            return new MarkerContentData(horizontalDelta, verticalDelta, angle);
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
            =>
                markers.Sum(x => (x.LengthInMillimeters) * x.NumberOfCopies)
                * copies / LengthMillimeterToCentimeterScalarConverter;

        /// <summary>
        /// Gets the rotate angle for the preview.
        /// </summary>
        /// <param name="mediaDimension">The media dimension.</param>
        /// <returns>
        /// Preview rotate angle.
        /// </returns>
        public int GetPreviewRotateAngle(IMediaDimension mediaDimension) => mediaDimension is IPpxMediaDimension && ((IPpxMediaDimension)mediaDimension).IsReversed ? 180 : 0;

        /// <summary>
        /// Gets the margin of the preview label.
        /// </summary>
        /// <param name="mediaDimension">The media dimension.</param>
        /// <param name="scale">The scale.</param>
        /// <returns>
        /// Preview label margin.
        /// </returns>
        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale) => new Thickness(0, 0, 0, 0);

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
        public override string PreviewTemplateName => Strings.AppSettings_Domain_Entities_Media_Preview_Ppx;
    }
}
