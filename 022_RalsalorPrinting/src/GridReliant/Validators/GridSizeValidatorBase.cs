/*
 * Shared base for the grid size validators. It turns a cell's pixel size into the space left after
 * side padding, converting each side's padding from millimetres to pixels through the injected
 * resolution.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.Printing.GridReliant.Validators
{
    public abstract class GridSizeValidatorBase : GridValidatorBase, IMarkerValidator
    {
        private readonly IResolution _resolution;

        protected GridSizeValidatorBase(IResolution resolution)
        {
            _resolution = resolution;
        }

        protected int CalculateAvailableWidth(ICellDimension cellDimension, IGridComponentSettings componentSettings)
        {
            // Example: a 100 px wide cell with a 2.5 mm left padding and a factor of 8 gives 20 px
            // on the left. With a right side of type None, the available width is 100 - (20 + 0) =
            // 80 px.
            return cellDimension.Width -
                (int)(GetCellSidePaddingInPx(componentSettings.CellFeatures.Left) + GetCellSidePaddingInPx(componentSettings.CellFeatures.Right));
        }

        protected int CalculateAvailableHeight(ICellDimension cellDimension, IGridComponentSettings componentSettings)
        {
            return cellDimension.Height -
                (int)(GetCellSidePaddingInPx(componentSettings.CellFeatures.Top) + GetCellSidePaddingInPx(componentSettings.CellFeatures.Bottom));
        }

        private double GetCellSidePaddingInPx(ICellSideFeatures cellSide)
        {
            // A side adds nothing when it has no frame line, no padding, or padding of 0.125 mm or
            // less.
            if (cellSide.Type == FrameLineType.None || cellSide.Padding == null || cellSide.Padding <= 0.125M)
            {
                return 0;
            }

            // The pixel value is truncated to int here, and the sum is truncated again by the
            // callers.
            return (int)(cellSide.Padding * _resolution.MillimetersToDpiFactor);
        }
    }
}
