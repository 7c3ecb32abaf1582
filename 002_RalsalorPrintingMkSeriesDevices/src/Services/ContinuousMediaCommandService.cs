/*
 * Lays out continuous media, which is selected by the media type's IsContinous flag rather than by
 * a CM dimension type. Marker width comes from MediaHeight divided by 10, doubled for double-sided
 * markers, while the length is the caller's markerLength passed straight through. Content
 * positions put the back side of a double-sided marker into the second half of that doubled width.
 * Expected media length sums each marker's own length, and each marker forms its own parallel
 * group.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Services {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Core.Printing;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Domain.Entities.AppSettings;
    using Ralsalor.Printing.GridReliant;
    
    
    public class ContinuousMediaCommandService : MediaCommandServiceBase, IMediaCommandService {
        
        public bool IsSupported(IMediaDimension dimension) {
            return dimension.MediaType.IsContinous;
        }
        
        private static decimal CalculateMarkerWidth(IMediaDimension x, bool doubleSide) {
            decimal widthDec = ((decimal)(x.MediaHeight) 
                        / 10);
            if (doubleSide) {
                widthDec = (widthDec * 2);
            }
            return widthDec;
        }
        
        public MarkerSizeData CalculateMarkerSizeData(decimal markerLength, IMediaDimension mediaDimension, bool doubleSide, decimal contentStartHorizontalDelta, PointDescription pointDescription, DeviceOptions options) {
            decimal widthDec = ContinuousMediaCommandService.CalculateMarkerWidth(mediaDimension, doubleSide);
            // Displacement and the remaining values are zero here, and options, pointDescription
            // and contentStartHorizontalDelta are not used.
            return new MarkerSizeData(markerLength, widthDec, "ContMarkerScale", decimal.Zero, decimal.Zero, 1, decimal.Zero);
        }
        
        public MarkerContentData CalculateMarkerContentData(PointDescription pointDescription, IMediaDimension mediaDimension, bool doubleSide, int markerNumber, int markerArea, decimal markerLengthAdjustment) {
            // Left is stretched by markerLengthAdjustment percent, as in the CM group service:
            // Left 10 with 5 gives 10.5 plus LeftOffset.
            decimal markerAdjustment = ((pointDescription.Left * markerLengthAdjustment) 
                        / 100);
            decimal dimensionHeight = ((decimal)(mediaDimension.MediaHeight) 
                        / 10);
            // Top is measured down from the media height: MediaHeight 50 gives 5, and Top 1 with
            // TopOffset 0 gives 4.
            decimal top = ((dimensionHeight - pointDescription.Top) 
                        + pointDescription.TopOffset);
            decimal x = ((pointDescription.Left + markerAdjustment) 
                        + pointDescription.LeftOffset);
            // A back-side point on a double-sided marker moves by one more height, so 4 becomes 9,
            // landing in the second half of the width doubled by CalculateMarkerWidth.
            if ((doubleSide 
                        && (markerArea == MarkerArea.Back))) {
                top = (top + dimensionHeight);
            }
            return new MarkerContentData(top, x, 270);
        }
        
        public MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength) {
            // No scaling is applied here, with both factors at 100 against 98.4 for CM media.
            return new MarkerScaleData(100, 100);
        }
        
        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode) {
            // Each marker's millimetres are multiplied by its copies, summed, multiplied by the
            // job copies and divided by the base class converter. sortingMode is ignored, and an
            // empty list gives 0.
            return (markers.Sum(x => (x.LengthInMillimeters * x.NumberOfCopies)) 
                        * copies) 
                        / LengthMillimeterToCentimeterScalarConverter;
        }
        
        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale) {
            // The preview gets no margin on any side.
            return new Thickness(0);
        }
        
        /// <summary>
        /// Split to parallel markers
        /// </summary>
        /// <param name="markers"></param>
        /// <param name="mediaDimension"></param>
        /// <returns></returns>
        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension) {
            return markers.Select((Func<IMarker, IList<IMarker>>)(x => (new List<IMarker> {
                            x}))).ToList();
        }
        
        public int GetPreviewRotateAngle(IMediaDimension mediaDimension) {
            return 0;
        }
    }
}
