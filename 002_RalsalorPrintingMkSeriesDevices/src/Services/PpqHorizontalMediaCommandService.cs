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
    /// A class, implementing <see cref="IMediaCommandService"/> for PPQ (horizontal) markers.
    /// </summary>
    public class PpqHorizontalMediaCommandService : MediaCommandServiceBase, IMediaCommandService
    {
        /// <summary>
        /// Determines whether a specified dimension is supported.
        /// </summary>
        /// <param name="dimension">The dimension to be tested.</param>
        /// <returns>
        ///   <c>true</c> if dimension is supported; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSupported(IMediaDimension dimension) => dimension is IPpqMediaDimension && (dimension as IPpqMediaDimension)?.IsHorizontal == true;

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
            // The cast throws for any other dimension type. IsSupported also requires
            // IsHorizontal, so callers should check it first.
            IPpqMediaDimension ppqMediaDimension = (IPpqMediaDimension)mediaDimension;
            // The marker length is the media width scaled by 0.1, doubled for double-sided jobs.
            decimal markerLen = GetWidth(mediaDimension, doubleSide);
            // For example, a MediaHeight of 90 gives a marker width of 9.
            decimal markerWidth = mediaDimension.MediaHeight * 0.1m;
            // The offset starts at a fixed -1.0 before the caller's delta and the media's OffsetY
            // are added. For example, delta 2 and OffsetY 0.5 give 1.5.
            decimal sOffset = (-1.0m) + contentStartHorizontalDelta + ppqMediaDimension.OffsetY;

            // This passes a plain offset rather than a MarkerDisplacement, so no horizontal
            // displacement is set. The markerLength argument is not used.
            return new MarkerSizeData(markerWidth, markerLen, Strings.AppSettings_Domain_Entities_PpqDimension_Sensor_PPQ, sOffset, 0, 1, 0m);
        }

        /// <summary>
        /// This returns MediaWidth scaled by 0.1, doubled when both sides are printed.
        /// </summary>
        private static decimal GetWidth(IMediaDimension mediaDimension, bool doubleSide)
        {
            decimal w = mediaDimension.MediaWidth * 0.1m;
            if (doubleSide)
            {
                return w * 2m;
            }

            return w;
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
            // Spacing grows with Left by markerLengthAdjustment percent. For example, Left 10 at
            // 20 percent gives 2.
            decimal spacing = (pointDescription.Left * markerLengthAdjustment / 100);
            decimal horizontalAddress = mediaDimension.MediaWidth * 0.1m;
            decimal verticalAddress = mediaDimension.MediaHeight * 0.1m;
            // The position is measured back from the far edges, to match the 180-degree rotation
            // returned below.
            decimal horizontalDelta = horizontalAddress - pointDescription.Left + pointDescription.TopOffset;
            decimal verticalDelta = verticalAddress - pointDescription.Top + spacing + pointDescription.LeftOffset;

            // On a double-sided back, the horizontal position is taken from the end of the doubled
            // length, so the content falls on the second half.
            if (doubleSide && markerArea == MarkerArea.Back)
            {
                horizontalDelta = (horizontalAddress * 2) - pointDescription.Left + pointDescription.TopOffset;
            }

            // The rotation is always 180 for this media.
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
        public int GetPreviewRotateAngle(IMediaDimension mediaDimension) => 90;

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
        public override string PreviewTemplateName => Strings.AppSettings_Domain_Entities_Media_Preview_Horizontal;

        /// <summary>
        /// Generates the marker preview view model.
        /// </summary>
        /// <param name="controllers">The controllers.</param>
        /// <param name="showBackSide">if set to <c>true</c> [show back side].</param>
        /// <param name="rotateBackSide">if set to <c>true</c> [rotate back side].</param>
        /// <param name="doubleSided">if set to <c>true</c> [double sided].</param>
        /// <returns>
        /// The view model.
        /// </returns>
        public override IMarkerPreviewViewModel GenerateMarkerPreviewViewModel(IList<Core.Controller.IMarkerController> controllers, bool showBackSide, bool rotateBackSide, bool doubleSided)
            => new Model.MkHorizontalMarkerPreviewViewModel(controllers,  PreviewTemplateName, showBackSide, rotateBackSide, doubleSided);
    }
}
