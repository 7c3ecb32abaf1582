/*
 * Shrinks a cell rectangle by its padding. The padding calculator supplies each side's padding in
 * millimetres, and each value is scaled to dots with the resolution's factor. The result is a new
 * CellDimension whose width and height lose the padding of both opposite sides, and whose top and
 * left edges move inward by the near-side padding.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public class CellDimensionBuilder : ICellDimensionBuilder
    {
        private readonly ICellPaddingCalculator _cellPaddingCalculator;

        private readonly IResolution _resolution;

        public CellDimensionBuilder(ICellPaddingCalculator cellPaddingCalculator, IResolution resolution)
        {
            _cellPaddingCalculator = cellPaddingCalculator;
            _resolution = resolution;
        }

        public ICellDimension CreateFor(ICellDimension cellDimension, IGridComponentSettings settings,
            IList<IGridComponentSettings> components)
        {
            // Each side is cast to int on its own, which truncates toward zero. For example, 1.5
            // mm with a factor of 8 gives 12 dots, and 1.49 mm gives 11.
            int paddingLeft = (int)(_cellPaddingCalculator.CalculatePaddingLeft(settings, components) * (double)_resolution.MillimetersToDpiFactor);
            int paddingTop = (int)(_cellPaddingCalculator.CalculatePaddingTop(settings, components) * (double)_resolution.MillimetersToDpiFactor);
            int paddingRight = (int)(_cellPaddingCalculator.CalculatePaddingRight(settings, components) * (double)_resolution.MillimetersToDpiFactor);
            int paddingBottom = (int)(_cellPaddingCalculator.CalculatePaddingBottom(settings, components) * (double)_resolution.MillimetersToDpiFactor);

            // The constructor takes width, height, top, left in that order; only top and left
            // move, because the far edges follow from the reduced size.
            return new CellDimension(
                cellDimension.Width - paddingLeft - paddingRight,
                cellDimension.Height - paddingTop - paddingBottom,
                cellDimension.Top + paddingTop,
                cellDimension.Left + paddingLeft
            );
        }
    }
}
