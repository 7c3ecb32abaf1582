/*
 * Rotates one grid cell's settings a quarter turn within a grid of rowsCount by columnsCount. It
 * remaps the row and column index, swaps the spans and turns horizontal alignment into vertical
 * and the reverse. It also rotates the four border line types and updates text orientation. Every
 * mapping picks one direction when angle is 0 and the other for any nonzero angle. The old values
 * are read into locals first because the new values overwrite the same properties.
 */
using System;

using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;


namespace Ralsalor.NavigatorPane.Service.Revolvers
{
    public class GridComponentRevolver : IComponentRevolver
    {
        #region IComponentRevolver Implementation

        public virtual bool IsSupported(IComponentSettings componentSettings)
        {
            return componentSettings is IGridComponentSettings;
        }

        public virtual void Revolve(IComponentSettings componentSettings, int angle, int rowsCount, int columnsCount)
        {
            var gridComponent = (IGridComponentSettings)componentSettings;

            int oldRow = gridComponent.Row;
            int oldCol = gridComponent.Col;
            int oldRowSpan = gridComponent.RowSpan;
            int oldColSpan = gridComponent.ColSpan;

            Alignment oldAlignment = gridComponent.Alignment;
            VAlignment oldVAlignment = gridComponent.VAlignment;

            //swap row and col indexes
            gridComponent.Row = angle != 0 ? oldCol : columnsCount - oldCol - 1;
            // Example with rowsCount 3, columnsCount 4 and a cell at Row 1, Col 2: when angle is
            // 0, Row becomes 4-2-1=1 and Col becomes 1; for a nonzero angle, Row becomes 2 and Col
            // becomes 3-1-1=1.
            gridComponent.Col = angle != 0 ? rowsCount - oldRow - 1 : oldRow;

            gridComponent.RowSpan = oldColSpan;
            gridComponent.ColSpan = oldRowSpan;

            //swap text aligment
            gridComponent.Alignment = GetNewAlignmentFor(oldVAlignment, angle);
            gridComponent.VAlignment = GetNewVAlignmentFor(oldAlignment, angle);

            //swap lines
            FrameLineType[] newLines = GetNewLinesFor(
                gridComponent.CellFeatures.Left.Type,
                gridComponent.CellFeatures.Top.Type,
                gridComponent.CellFeatures.Right.Type,
                gridComponent.CellFeatures.Bottom.Type,
                angle);

            gridComponent.CellFeatures.Left.Type = newLines[0];
            gridComponent.CellFeatures.Top.Type = newLines[1];
            gridComponent.CellFeatures.Right.Type = newLines[2];
            gridComponent.CellFeatures.Bottom.Type = newLines[3];

            //fix text orientation
            gridComponent.Orientation = GetNewOrientationFor(gridComponent.Orientation, angle);
        }

        #endregion IComponentRevolver Implementation

        #region Private Methods

        /// <summary>
        /// An orientation outside the four listed values falls back to LeftToRight whatever the
        /// angle.
        /// </summary>
        private static Orientation GetNewOrientationFor(Orientation oldOrientation, int angle)
        {
            switch (oldOrientation)
            {
                case Orientation.LeftToRight:
                    return angle == 0 ? Orientation.Downwards : Orientation.Upwards;
                case Orientation.RightToLeft:
                    return angle == 0 ? Orientation.Upwards : Orientation.Downwards;
                case Orientation.Upwards:
                    return angle == 0 ? Orientation.LeftToRight : Orientation.RightToLeft;
                case Orientation.Downwards:
                    return angle == 0 ? Orientation.RightToLeft : Orientation.LeftToRight;
                default:
                    return Orientation.LeftToRight;
            }
        }

        /// <summary>
        /// When angle is 0, Left maps to Top and Right to Bottom. For a nonzero angle the mapping
        /// is reversed. Center and any other value map to Center.
        /// </summary>
        private static VAlignment GetNewVAlignmentFor(Alignment oldAlignment, int angle)
        {
            switch (oldAlignment)
            {
                case Alignment.Left:
                    return angle != 0 ? VAlignment.Bottom : VAlignment.Top;
                case Alignment.Right:
                    return angle != 0 ? VAlignment.Top : VAlignment.Bottom;
                default:
                    return VAlignment.Center;
            }
        }

        /// <summary>
        /// When angle is 0, Top maps to Right and Bottom to Left. For a nonzero angle the mapping
        /// is reversed. Any other value maps to Center.
        /// </summary>
        private static Alignment GetNewAlignmentFor(VAlignment oldVAlignment, int angle)
        {
            switch (oldVAlignment)
            {
                case VAlignment.Top:
                    return angle != 0 ? Alignment.Left : Alignment.Right;
                case VAlignment.Bottom:
                    return angle != 0 ? Alignment.Right : Alignment.Left;
                default:
                    return Alignment.Center;
            }
        }

        /// <summary>
        /// The result is in the order left, top, right, bottom. When angle is 0, the new left gets
        /// the old top, the new top the old right, and so on. For a nonzero angle, the new left
        /// gets the old bottom and the new top the old left.
        /// </summary>
        private static FrameLineType[] GetNewLinesFor(FrameLineType left, FrameLineType top, FrameLineType right, FrameLineType bottom, int angle)
        {
            return angle == 0 ? new[] { top, right, bottom, left } : new[] { bottom, left, top, right };
        }

        #endregion Private Methods
    }
}
