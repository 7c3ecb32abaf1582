/*
 * Lays out CM media that carries several markers side by side in one row. IsSupported accepts only
 * CM dimensions with more than one marker per row. The other methods divide the dimension's values
 * by 10 to get marker size, displacement, content position, expected media length and preview
 * settings. The size, length and split methods cast the dimension to ICmMediaDimension directly,
 * so those calls throw InvalidCastException for a dimension that would fail that check.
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
    
    
    public class CmGroupMediaCommandService : MediaCommandServiceBase, IMediaCommandService {
        
        public bool IsSupported(IMediaDimension dimension) {
            ICmMediaDimension d = dimension as ICmMediaDimension;
            return (d != null) 
                        && (d.MarkersPerRow > 1);
        }
        
        public MarkerSizeData CalculateMarkerSizeData(decimal markerLength, IMediaDimension mediaDimension, bool doubleSide, decimal contentStartHorizontalDelta, PointDescription pointDescription, DeviceOptions options) {
            ICmMediaDimension cmMediaDim = ((ICmMediaDimension)(mediaDimension));
            // The length spans the whole row. The product is taken before the cast and the
            // division, so MediaHeight 120 with 3 markers per row gives 360 / 10 = 36.
            decimal lenghtDec = ((decimal)(mediaDimension.MediaHeight * cmMediaDim.MarkersPerRow) / 10);
            decimal widthDec = ((decimal)(mediaDimension.MediaWidth) / 10);
            // Half of a tenth of the horizontal displacement becomes the X shift: 40 gives 4 * 0.5
            // = 2, and the InvertedHorizontalDisplacement flag below flips it to -2. The Y shift
            // adds the content start delta, the point's LeftOffset and a tenth of the vertical
            // displacement.
            decimal markerDisplacementX = (((decimal)(cmMediaDim.HorizontalDisplacement) / 10) * 0.5m);
            decimal length = contentStartHorizontalDelta + pointDescription.LeftOffset + ((decimal)(cmMediaDim.VerticalDisplacement) / 10);
            if (((options & DeviceOptions.InvertedHorizontalDisplacement) 
                        == DeviceOptions.InvertedHorizontalDisplacement)) {
                markerDisplacementX = (markerDisplacementX * -1);
            }
            MarkerDisplacement markerDisplacement = new MarkerDisplacement(markerDisplacementX, length);
            // Width comes first and the full row length second, and the last three arguments are
            // fixed at zero, 1 and zero.
            return new MarkerSizeData(widthDec, lenghtDec, "CmMarkerScale", markerDisplacement, decimal.Zero, 1, decimal.Zero);
        }
        
        public MarkerContentData CalculateMarkerContentData(PointDescription pointDescription, IMediaDimension mediaDimension, bool doubleSide, int markerNumber, int markerArea, decimal markerLengthAdjustment) {
            decimal cmHeight = (((decimal)(mediaDimension.MediaHeight)) 
                        / 10);
            // markerNumber picks the marker's band within the row, and each band is one media
            // height long. Height 120 gives 12, so marker 1 ends at 24, and the position is
            // measured back from that end: 24 + TopOffset - Top, with the content turned 270
            // degrees.
            decimal rowNumber = (cmHeight * (markerNumber + 1));
            // markerLengthAdjustment is a percentage that stretches X in proportion to Left: Left
            // 10 with 5 adds 0.5.
            decimal markerAdjustment = ((pointDescription.Left * markerLengthAdjustment) 
                        / 100);
            decimal x = ((pointDescription.Left + markerAdjustment) 
                        + pointDescription.LeftOffset);
            return new MarkerContentData(((rowNumber 
                                + pointDescription.TopOffset) 
                                - pointDescription.Top), x, 270);
        }
        
        public MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength) {
            // Both scale factors are fixed at 98.4 whatever the dimension or profile length.
            return new MarkerScaleData(98.4m, 98.4m);
        }
        
        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode) {
            ICmMediaDimension cmMediaDim = ((ICmMediaDimension)(mediaDimension));
            // Each row takes the media width plus 70, divided by 10. NumberOfCopies is summed as
            // decimal so the division by MarkersPerRow keeps its fraction for Math.Ceiling, and an
            // empty marker list gives 0.
            decimal cmWidth = ((decimal)((mediaDimension.MediaWidth + 70)) 
                        / 10);
            decimal numberOfCopies = markers.Sum(x => x.NumberOfCopies);
            // Sorting modes other than Uncollated pack all copies into shared rows. Uncollated
            // rounds up the rows of one set and repeats them per copy. With width 130, 7 markers,
            // 3 per row and 2 copies, packing gives ceil(14/3) = 5 rows and 5 * 20 / 10 = 10,
            // while Uncollated gives ceil(7/3) = 3 rows and 3 * 40 / 10 = 12.
            if ((sortingMode != SortingMode.Uncollated)) {
                return ((Math.Ceiling(((numberOfCopies * copies) 
                                                / cmMediaDim.MarkersPerRow)) 
                            * cmWidth) 
                            / 10);
            }
            else {
                return ((Math.Ceiling((numberOfCopies 
                                    / cmMediaDim.MarkersPerRow)) 
                                * (cmWidth * copies)) 
                            / 10);
            }
        }
        
        public int GetPreviewRotateAngle(IMediaDimension mediaDimension) {
            return 0;
        }
        
        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale) {
            // Only the right margin is set, and it grows linearly with the preview scale.
            return new Thickness(0, 0, (84 * scale), 0);
        }
        
        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension) {
            ICmMediaDimension cmMediaDim = ((ICmMediaDimension)(mediaDimension));
            // The grouping by MarkersPerRow and the order within each group come from the Slice
            // and ReverseChildren extensions, and ToList materializes the result.
            return markers.Slice(cmMediaDim.MarkersPerRow).ReverseChildren().ToList();
        }
    }
}
