/*
 * Contract for the media-dependent geometry and preview layout of markers. Every member except the
 * preview view model builder takes an IMediaDimension, so IsSupported lets a caller check a
 * dimension before relying on the calculations. The size, content and scale calculations return
 * data objects rather than encoded printer bytes.
 */
using System.Collections.Generic;
using System.Windows;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IMediaCommandService
    {
        bool IsSupported(IMediaDimension dimension);

        MarkerSizeData CalculateMarkerSizeData(decimal markerLength, IMediaDimension mediaDimension,
            bool doubleSide, decimal contentStartHorizontalDelta, PointDescription pointDescription,
            DeviceOptions options);

        MarkerContentData CalculateMarkerContentData(PointDescription pointDescription,
            IMediaDimension mediaDimension, bool doubleSide,
            int markerNumber, int markerArea, decimal markerLengthAdjustment);

        MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength);

        /// <summary>
        /// The result is in centimetres and depends on the copy count and sorting mode as well as
        /// on the markers themselves.
        /// </summary>
        decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers,
            int copies, SortingMode sortingMode);
        int GetPreviewRotateAngle(IMediaDimension mediaDimension);
        Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale);

        /// <summary>
        /// Turns the flat marker list into a list of marker lists, with the grouping decided per
        /// media dimension.
        /// </summary>
        IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension);

        IMarkerPreviewViewModel GenerateMarkerPreviewViewModel(IList<IMarkerController> controllers,
            bool showBackSide, bool rotateBackSide, bool doubleSided);
    }
}
