/*
 * Converts the padding calculator's millimetre paddings into offsets in dots for placing content
 * inside a cell by its alignment. For the near alignment the offset is the near-side padding, for
 * the far alignment it is the negated far-side padding, and for any other alignment it is half
 * their difference. CalculateHorizontalOffset instead returns the total of the left and right
 * paddings, scaled with DotsPerMillimeter rather than MillimetersToDpiFactor.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public class CellPaddingOffsetCalculator : ICellPaddingOffsetCalculator
    {
        private readonly ICellPaddingCalculator _cellPaddingCalculator;

        public CellPaddingOffsetCalculator(ICellPaddingCalculator cellPaddingCalculator)
        {
            _cellPaddingCalculator = cellPaddingCalculator;
        }

        public double CalculateLeftOffset(IGridComponentSettings settings, IList<IGridComponentSettings> components, IResolution resolution, Alignment alignment)
        {
            // The values stay as doubles here, unlike in CellDimensionBuilder, which truncates
            // them to whole dots.
            double paddingLeft = _cellPaddingCalculator.CalculatePaddingLeft(settings, components) * (double)resolution.MillimetersToDpiFactor;
            double paddingRight = _cellPaddingCalculator.CalculatePaddingRight(settings, components) * (double)resolution.MillimetersToDpiFactor;

            switch (alignment)
            {
                case Alignment.Left:
                    return paddingLeft;
                case Alignment.Right:
                    // Right alignment gives a negative offset of the right padding's size.
                    return -paddingRight;
                default:
                    // also include default to handle Center and Block cases for now
                    return (paddingLeft - paddingRight) / 2;
            }
        }

        public double CalculateTopOffset(IGridComponentSettings settings, IList<IGridComponentSettings> components,
            IResolution resolution, VAlignment vAlignment)
        {
            double paddingTop = _cellPaddingCalculator.CalculatePaddingTop(settings, components) * (double)resolution.MillimetersToDpiFactor;
            double paddingBottom = _cellPaddingCalculator.CalculatePaddingBottom(settings, components) * (double)resolution.MillimetersToDpiFactor;

            switch (vAlignment)
            {
                case VAlignment.Top:
                    return paddingTop;
                case VAlignment.Bottom:
                    return -paddingBottom;
                default:
                    // also include default to handle Middle and Block cases for now
                    return (paddingTop - paddingBottom) / 2;
            }
        }

        public double CalculateHorizontalOffset(IGridComponentSettings settings, IList<IGridComponentSettings> components, IResolution resolution)
        {
            double paddingLeft = _cellPaddingCalculator.CalculatePaddingLeft(settings, components);
            double paddingRight = _cellPaddingCalculator.CalculatePaddingRight(settings, components);

            // For example, paddings of 1 mm and 2 mm at 8 dots per millimetre give 24.
            return (paddingLeft + paddingRight) * (double)resolution.DotsPerMillimeter;
        }
    }
}
