/*
 * Base for media whose width is split into equal sectors that print side by side. A subclass
 * supplies the sector count for its dimension type T through GetSectorsCount. Profile width,
 * marker placement, grouping of markers and expected media length are all derived from that one
 * count. Every method that needs the count casts the incoming IMediaDimension to T, so it throws
 * InvalidCastException if another dimension type is passed.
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
    public abstract class LadderMediaCommandServiceBase<T> : MediaCommandServiceBase
        where T : IMediaDimension
    {
        /// <summary>
        /// Called on each use, never cached, so the count always follows the dimension being passed
        /// in.
        /// </summary>
        protected abstract int GetSectorsCount(T dimension);

        /// <summary>
        /// Total width is MediaWidth times the sector count, scaled by the converter. Double-sided
        /// media doubles it, so 4 sectors of width w give 4w single-sided and 8w double-sided.
        /// </summary>
        protected decimal CalculateProfileWidth(IMediaDimension mediaDimension, bool doubleSide)
        {
            var sectorsCount = GetSectorsCount((T)mediaDimension);
            var profileWidth = mediaDimension.MediaWidth * sectorsCount / LengthMillimeterToCentimeterScalarConverter;
            if (doubleSide)
            {
                profileWidth = profileWidth * 2;
            }

            return profileWidth;
        }

        public MarkerContentData CalculateMarkerContentData(
            PointDescription pointDescription,
            IMediaDimension mediaDimension,
            bool doubleSide,
            int markerNumber,
            int markerArea,
            decimal markerLengthAdjustment)
        {
            // Stretches the usable height (MediaHeight scaled, less twice Top) by
            // markerLengthAdjustment percent; at 100 it equals that height, so Y is about twice
            // the usable height plus LeftOffset.
            var scaledLeft = (mediaDimension.MediaHeight / LengthMillimeterToCentimeterScalarConverter -
                              pointDescription.Top * 2) * markerLengthAdjustment / 100m;
            var sectorWidth = mediaDimension.MediaWidth / LengthMillimeterToCentimeterScalarConverter;
            var profileWidth = CalculateProfileWidth(mediaDimension, doubleSide);

            var coordinateY = mediaDimension.MediaHeight / LengthMillimeterToCentimeterScalarConverter -
                              pointDescription.Top * 2 + scaledLeft + pointDescription.LeftOffset;
            // X counts sectors back from the far edge. With 4 sectors of width w, marker 1
            // single-sided lands at 3w. Double-sided front marker 1 lands at 2w, and back marker 1
            // at 8w - w = 7w.
            decimal coordinateX;
            if (!doubleSide)
            {
                coordinateX = profileWidth - sectorWidth * markerNumber + pointDescription.TopOffset;
            }
            else
            {
                // Any markerArea other than Front takes the back-side formula.
                if (markerArea == MarkerArea.Front)
                {
                    coordinateX = sectorWidth * (markerNumber + 1) + pointDescription.TopOffset;
                }
                else
                {
                    coordinateX = profileWidth - sectorWidth * markerNumber + pointDescription.TopOffset;
                }
            }

            return new MarkerContentData(coordinateX, coordinateY, 180);
        }

        public MarkerScaleData CalculateMarkerScaleData(IMediaDimension mediaDimension, int profileLength)
        {
            return new MarkerScaleData(98.4m, 98.4m);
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
            var sectorsCount = GetSectorsCount((T)mediaDimension);
            // Passes the sector count to the Slice extension and materialises its result as a
            // list.
            return markers.Slice(sectorsCount).ToList();
        }

        public override IMarkerPreviewViewModel GenerateMarkerPreviewViewModel(IList<IMarkerController> controllers,
            bool showBackSide,
            bool rotateBackSide,
            bool doubleSided)
        {
            return new MkHorizontalMarkerPreviewViewModel(controllers, PreviewTemplateName, showBackSide, rotateBackSide, doubleSided);
        }

        public decimal CalculateExpectedMediaLengthInCentimeters(IMediaDimension mediaDimension,
            IList<IMarker> markers,
            int copies,
            SortingMode sortingMode)
        {
            var sectorsCount = GetSectorsCount((T)mediaDimension);
            var materialWidth = mediaDimension.MediaHeight / LengthMillimeterToCentimeterScalarConverter;

            var markersLength = markers.Sum(x => x.NumberOfCopies);
            // Collated runs pool all copies before filling rows. With 5 markers, 2 sectors and 3
            // copies, collated takes ceil(15/2) = 8 rows and uncollated takes ceil(5/2) × 3 = 9
            // rows. Each row costs MediaHeight divided by the converter twice.
            if (sortingMode != SortingMode.Uncollated)
            {
                return Math.Ceiling(markersLength * copies / (decimal)sectorsCount) *
                       materialWidth / LengthMillimeterToCentimeterScalarConverter;
            }
            return Math.Ceiling(markersLength / (decimal)sectorsCount) *
                   materialWidth * copies / LengthMillimeterToCentimeterScalarConverter;
        }
    }
}
