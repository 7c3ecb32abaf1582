/*
 * Lays out CM media that holds one marker per row: IsSupported accepts only CM dimensions whose
 * MarkersPerRow is exactly 1. The other methods derive marker size, displacement, content
 * position, expected media length and preview settings by dividing dimension values by 10. The
 * private width helper is shared by the size and content calculations, so both double the width
 * for double-sided markers in the same way. CalculateMarkerSizeData casts the dimension to
 * ICmMediaDimension and throws if it is not one.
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
    using Ralsalor.Printing.GridReliant.Extensions;
    
    
    public class CmSingleMediaCommandService : MediaCommandServiceBase, IMediaCommandService {
        
        public bool IsSupported(IMediaDimension dimension) {
            ICmMediaDimension d = dimension as ICmMediaDimension;
            return (d != null) 
                        && (d.MarkersPerRow == 1);
        }
        
        /// <summary>
        /// Calculates width of marker in case of CM template
        /// </summary>
        /// <param name="x"></param>
        /// <param name="doubleSide"></param>
        /// <returns></returns>
        private static decimal CalculateMarkerWidth(IMediaDimension x, bool doubleSide) {
            // Width 60 gives 6, or 12 for a double-sided marker.
            decimal widthDec = ((decimal)(x.MediaWidth) 
                        / 10);
            if (doubleSide) {
                widthDec = (widthDec * 2);
            }
            return widthDec;
        }
        
        public MarkerSizeData CalculateMarkerSizeData(decimal markerLength, IMediaDimension mediaDimension, bool doubleSide, decimal contentStartHorizontalDelta, PointDescription pointDescription, DeviceOptions options) {
            ICmMediaDimension cmMediaDim = ((ICmMediaDimension)(mediaDimension));
            decimal widthDec = CmSingleMediaCommandService.CalculateMarkerWidth(mediaDimension, doubleSide);
            // This is integer division, so MediaHeight 125 gives 12, not 12.5, before the value is
            // widened to decimal in the constructor call.
            int lengthDec = (mediaDimension.MediaHeight / 10);
            // The displacement follows the same rule as the group service: half of a tenth of
            // HorizontalDisplacement, negated under InvertedHorizontalDisplacement, and a Y shift
            // of the delta plus LeftOffset plus a tenth of VerticalDisplacement.
            decimal markerDisplacementX = (((decimal)(cmMediaDim.HorizontalDisplacement) / 10) * 0.5m);
            decimal length = contentStartHorizontalDelta + pointDescription.LeftOffset + ((decimal)(cmMediaDim.VerticalDisplacement) / 10);
            if (((options & DeviceOptions.InvertedHorizontalDisplacement) 
                        == DeviceOptions.InvertedHorizontalDisplacement)) {
                markerDisplacementX = (markerDisplacementX * -1);
            }
            MarkerDisplacement markerDisplacement = new MarkerDisplacement(markerDisplacementX, length);
            // The truncated height is passed first and the width second, the reverse of the group
            // service's order.
            return new MarkerSizeData(lengthDec, widthDec, "CmMarkerScale", markerDisplacement, decimal.Zero, 1, decimal.Zero);
        }
        
        public MarkerContentData CalculateMarkerContentData(PointDescription pointDescription, IMediaDimension mediaDimension, bool doubleSide, int markerNumber, int markerArea, decimal markerLengthAdjustment) {
            decimal heightDec = ((decimal)(mediaDimension.MediaHeight) 
                        / 10);
            // The percentage adjustment scales with the distance from Top to the far edge. Height
            // 120 gives 12, Top 4 leaves 8, and an adjustment of 5 adds 0.4 to Y.
            decimal markerAdjustment = ((((heightDec - pointDescription.Top) * markerLengthAdjustment) 
                        / 100));
            decimal markerWidth = CmSingleMediaCommandService.CalculateMarkerWidth(mediaDimension, doubleSide);
            // Left and Top swap roles compared with the group service. X is measured back from the
            // marker width by Left: double-sided width 12, TopOffset 0 and Left 2 give 10. Y is
            // measured from the height by Top: 12 - 4 + 0.4 = 8.4 plus LeftOffset. The content is
            // turned 180 degrees.
            decimal x = ((markerWidth + pointDescription.TopOffset) 
                        - pointDescription.Left);
            decimal y = (((heightDec + pointDescription.LeftOffset) 
                        - pointDescription.Top) 
                        + markerAdjustment);
            return new MarkerContentData(x, y, 180);
        }
        
        public MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength) {
            return new MarkerScaleData(98.4m, 98.4m);
        }
        
        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode) {
            // Integer division truncates the height, and adding 7 after it matches the group
            // service adding 70 before dividing. Height 120 gives 19 per marker copy, so markers
            // with 2 and 3 copies and a job of 2 copies give 95 * 2 / 10 = 19. sortingMode does
            // not change the result.
            int heightDec = (mediaDimension.MediaHeight 
                        / 10);
            return ((markers.Sum(x => ((heightDec + 7m) * x.NumberOfCopies)) 
                        * copies) 
                        / 10);
        }
        
        public int GetPreviewRotateAngle(IMediaDimension mediaDimension) {
            // The preview is turned a quarter turn, unlike the group and continuous services,
            // which return 0.
            return 90;
        }
        
        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale) {
            return new Thickness(0, 0, (84 * scale), 0);
        }
        
        /// <summary>
        /// Split to parallel markers
        /// </summary>
        /// <param name="markers"></param>
        /// <param name="mediaDimension"></param>
        /// <returns></returns>
        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension) {
            // Every marker becomes a one-item group, keeping input order, and an empty list gives
            // an empty result.
            return markers.Select((Func<IMarker, IList<IMarker>>)(x => (new List<IMarker> {
                            x}))).ToList();
        }
    }
}
