/*
 * Lays out PFL media that has more than one column, placing consecutive markers in alternating
 * orientation across the columns. IsSupported accepts only such dimensions; the size, placement,
 * length and grouping methods then cast to IPflMediaDimension and read ColumnsCount, MediaWidth
 * and ColumnSpacer. The column count also sets how many markers form one row for length estimates
 * and parallel grouping. The preview uses its own view model and template name.
 */
using System;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.GridReliant.Extensions;
using Ralsalor.Printing.MkSeriesDevices.Model;
using System.Linq;
using System.Windows;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class PltfColumnMediaCommandService : MediaCommandServiceBase, IMediaCommandService
    {
        /// <summary>
        /// Pairs with PltfMediaCommandService, which takes ColumnsCount == 1; a ColumnsCount of 0
        /// or less matches neither.
        /// </summary>
        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is IPflMediaDimension pflDimension &&
                   pflDimension.ColumnsCount > 1;
        }

        public MarkerSizeData CalculateMarkerSizeData(
            decimal markerLength,
            IMediaDimension mediaDimension,
            bool doubleSide,
            decimal contentStartHorizontalDelta,
            PointDescription pointDescription,
            DeviceOptions options)
        {
            var pflDimension = (IPflMediaDimension)mediaDimension;
            var materialWidth = mediaDimension.MediaHeight / LengthMillimeterToCentimeterScalarConverter;
            // The height spans every column (ColumnsCount × MediaWidth / 10) plus one
            // ColumnSpacer; this sum is computed before the cast to decimal.
            var codeMaterialHeight = (decimal)(pflDimension.ColumnsCount * pflDimension.MediaWidth / 10f +
                                               pflDimension.ColumnSpacer);

            // Horizontal offset is the content start delta shifted by the point's Top.
            var offsetX = contentStartHorizontalDelta + pointDescription.Top;
            var misformat = 0m;

            return new MarkerSizeData(
                materialWidth,
                codeMaterialHeight,
                DeviceParameterValues.XH_SEN_CONTI,
                offsetX,
                0m,
                1,
                misformat);
        }

        public MarkerContentData CalculateMarkerContentData(
            PointDescription pointDescription,
            IMediaDimension mediaDimension,
            bool doubleSide,
            int markerNumber,
            int markerArea,
            decimal markerLengthAdjustment)
        {
            var pflDimension = (IPflMediaDimension)mediaDimension;
            var top = pointDescription.Top;
            var topOffset = pointDescription.TopOffset;
            var left = pointDescription.Left;
            var leftOffset = pointDescription.LeftOffset;
            // Even marker numbers (0, 2, 4…) are turned 180 degrees and odd ones stay at 0, so
            // neighbouring markers face opposite ways.
            var isRotatedMarker = markerNumber % 2 == 0;
            // Only the rotated branch adds this percentage-scaled Left, stretching the content
            // along the column.
            var columnHeight = pointDescription.Left * markerLengthAdjustment / 100m;
            var materialWidth = (decimal)mediaDimension.MediaHeight / LengthMillimeterToCentimeterScalarConverter;

            var y = top + topOffset;
            var x = left + leftOffset;
            var markerRotationAngle = isRotatedMarker ? 180 : 0;

            if (isRotatedMarker)
            {
                // Rotated markers are mirrored from the far edge of all columns plus the spacer.
                // With 2 columns, Y is 2 × MediaWidth scaled, plus ColumnSpacer, minus Top, plus
                // TopOffset.
                y = (mediaDimension.MediaWidth * pflDimension.ColumnsCount) / LengthMillimeterToCentimeterScalarConverter + (decimal)pflDimension.ColumnSpacer - top + topOffset;
                x = materialWidth - left + leftOffset + columnHeight;
            }

            // The constructor receives y first and x second.
            return new MarkerContentData(y, x, markerRotationAngle);
        }

        public MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength)
        {
            return new MarkerScaleData(100, 100);
        }

        public decimal CalculateExpectedMediaLengthInCentimeters(
            IMediaDimension mediaDimension,
            IList<IMarker> markers,
            int copies,
            SortingMode sortingMode)
        {
            var pflDimension = (IPflMediaDimension)mediaDimension;
            var materialWidth = mediaDimension.MediaHeight / LengthMillimeterToCentimeterScalarConverter;
            var markersLength = markers.Sum(x => x.NumberOfCopies);

            // Same row rule as the ladder services, with ColumnsCount as the row size. For 7
            // markers, 3 columns and 2 copies, collated gives ceil(14/3) = 5 rows and uncollated
            // gives ceil(7/3) × 2 = 6 rows.
            if (sortingMode != SortingMode.Uncollated)
            {
                return Math.Ceiling(markersLength * copies / (decimal)pflDimension.ColumnsCount) *
                       materialWidth / LengthMillimeterToCentimeterScalarConverter;
            }
            return Math.Ceiling(markersLength / (decimal)pflDimension.ColumnsCount) *
                   materialWidth * copies / LengthMillimeterToCentimeterScalarConverter;
        }

        public int GetPreviewRotateAngle(IMediaDimension mediaDimension)
        {
            return 90;
        }

        public Thickness GetPreviewLabelMargin(IMediaDimension mediaDimension, double scale)
        {
            return new Thickness(0, 0, 0, 0);
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            var pflDimension = (IPflMediaDimension)mediaDimension;
            // Passes the column count to the Slice extension, matching the row size used in the
            // length estimate.
            return markers.Slice(pflDimension.ColumnsCount).ToList();
        }

        public override IMarkerPreviewViewModel GenerateMarkerPreviewViewModel(
            IList<IMarkerController> controllers,
            bool showBackSide,
            bool rotateBackSide,
            bool doubleSided)
        {
            return new MkPltfColumnMarkerPreviewViewModel(
                controllers,
                PreviewTemplateName,
                showBackSide,
                rotateBackSide,
                doubleSided);
        }

        public override string PreviewTemplateName
        {
            get { return DeviceParameterValues.PreviewTemplateName_Plt_SP_L; }
        }
    }
}
