/*
 * Provides shared helpers for text box pre-refresh services. These are a map from font width to
 * horizontal scale, checks for text that overflows its cell, and an edit-area layout that clips
 * the editor to the cell and shifts it by alignment. In both fit checks, text turned by a quarter
 * turn swaps the roles of the cell's width and height.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.ComponentPreRefreshServices
{
    public abstract class TextBoxComponentPreRefreshServiceBase
    {
        protected const string TooLongTextColor = "Red";

        /// <summary>
        /// Each instance gets its own map; widths outside these three have no entry.
        /// </summary>
        protected readonly IDictionary<FontWidth, decimal> FontScaleMap = new Dictionary<FontWidth, decimal>
        {
            { FontWidth.Normal, 1m },
            { FontWidth.Poor, 0.75m },
            { FontWidth.Fine, 0.5m }
        };

        /// <summary>
        /// Compares the text width times FontScaleX with the cell width, or with the cell height
        /// when RotateAngle is not a multiple of 180; hidden text is never flagged. A width of 200
        /// at scale 0.5 gives 100, which is too long for a cell 90 wide.
        /// </summary>
        protected bool IsTooLongText(ITextBoxComponentViewModel textBoxComponent, ICellDimension cellDimension)
        {
            var textWidth = textBoxComponent.Width * textBoxComponent.FontScaleX;
            if (textBoxComponent.RotateAngle % 180 != 0)
            {
                return !textBoxComponent.IsHidden && textWidth > cellDimension.Height;
            }
            return !textBoxComponent.IsHidden && textWidth > cellDimension.Width;
        }

        /// <summary>
        /// Uses the unscaled height against the cell height, or against the cell width when the
        /// text is turned by a quarter turn; hidden text is never flagged.
        /// </summary>
        protected static bool IsTooHighText(IGridComponentViewModel textBoxComponent, ICellDimension cellDimension)
        {
            var height = textBoxComponent.Height;
            if (textBoxComponent.RotateAngle % 180 != 0)
            {
                return !textBoxComponent.IsHidden && height > cellDimension.Width;
            }
            return !textBoxComponent.IsHidden && height > cellDimension.Height;
        }

        /// <summary>
        /// For horizontal orientations the edit box is clipped to the cell and shifted back over
        /// the visible part. For other orientations the text width becomes the edit width, capped
        /// by the cell height and then by the marker width, and EditHeight keeps its earlier value.
        /// </summary>
        protected static void UpdateComponentEditArea(IComponentViewModel component, Orientation textOrientation, ICellDimension cellDimension, decimal scaleX)
        {
            var markerWidth = component.MarkerViewModel.Width;
            var settings = (ITextBoxSettings)component.Settings;
            if (textOrientation == Orientation.Horizontal || textOrientation == Orientation.EntirelyHorizontal)
            {
                var textWidth = component.Width * scaleX;
                component.EditWidth = textWidth > cellDimension.Width ? cellDimension.Width : component.Width;
                component.EditHeight = component.Height > cellDimension.Height ? cellDimension.Height : component.Height;
                // With a width of 200 in a cell 120 wide and scale 1, EditWidth is 120 and
                // EditLeft is 40 plus the alignment offset: 0 for Left, 40 for centered and 80 for
                // Right. Text that fits gets 0.
                component.EditLeft = textWidth > cellDimension.Width ? (component.Width - component.EditWidth) / 2 + CalculateOffsetForHorizontalOrientation(component, cellDimension, settings.Alignment) : 0;
                component.EditTop = 0;
                return;
            }
            var height = component.Width > cellDimension.Height ? cellDimension.Height : component.Width;
            component.EditWidth = height > markerWidth ? markerWidth : height;
            // EditWidth must be set before this point because the left calculation reads it.
            component.EditTop = CalculateEditTopForVerticalOrientation(component, cellDimension, settings.VAlignment);
            component.EditLeft = CalculateEditLeftForVerticalOrientation(component, cellDimension, settings.Alignment, markerWidth);
        }

        private static int CalculateEditTopForVerticalOrientation(IComponentViewModel component, ICellDimension cellDimension, VAlignment alignment)
        {
            // Bottom centers the leftover cell height, Top also subtracts how far the text sits
            // below the cell top, and any other alignment uses half the difference between width
            // and height.
            switch (alignment)
            {
                case VAlignment.Bottom:
                    return (cellDimension.Height - component.Height) / 2;
                case VAlignment.Top:
                    return (cellDimension.Height - component.Height) / 2 - (component.Top - cellDimension.Top);
                default:
                    return (component.Width - component.Height) / 2;
            }
        }

        /// <summary>
        /// Starts by centering the edit width over the edit height, shifts by half the free cell
        /// width for left or right alignment, then pulls the box back inside the marker. With an
        /// EditWidth of 100 and an EditHeight of 30 the start is -35.
        /// </summary>
        private static int CalculateEditLeftForVerticalOrientation(IComponentViewModel component, ICellDimension cellDimension, Alignment alignment, int markerWidth)
        {
            var editLeft = -(component.EditWidth - component.EditHeight) / 2;
            switch (alignment)
            {
                case Alignment.Left:
                    editLeft += (cellDimension.Width - component.Height) / 2;
                    break;
                case Alignment.Right:
                    editLeft -= (cellDimension.Width - component.Height) / 2;
                    break;
            }

            editLeft -= CalculateHorizontalOverflowOffset(component, editLeft, markerWidth);

            return editLeft;
        }

        /// <summary>
        /// Returns how far the edit box at Left plus editLeft sticks out past the left edge
        /// (negative) or the right edge (positive). Left 10 with editLeft -35 gives -25, so the
        /// caller ends at -10 and the box starts at 0. Left 280, editLeft 0 and EditWidth 50 on a
        /// marker 300 wide give 30.
        /// </summary>
        private static int CalculateHorizontalOverflowOffset(IComponentViewModel component, int editLeft, int markerWidth)
        {
            if (component.Left + editLeft < 0)
            {
                return component.Left + editLeft;
            }
            if (component.Left + editLeft + component.EditWidth > markerWidth)
            {
                return component.Left + editLeft + component.EditWidth - markerWidth;
            }
            return 0;
        }

        /// <summary>
        /// Unary minus binds before the division, so Right yields minus half the difference;
        /// integer division truncates toward zero.
        /// </summary>
        private static int CalculateOffsetForHorizontalOrientation(IComponentViewModel component, ICellDimension cellDimension, Alignment alignment)
        {
            switch (alignment)
            {
                case Alignment.Left:
                    return (cellDimension.Width - component.Width) / 2;
                case Alignment.Right:
                    return -(cellDimension.Width - component.Width) / 2;
                default:
                    return 0;
            }
        }
    }
}
