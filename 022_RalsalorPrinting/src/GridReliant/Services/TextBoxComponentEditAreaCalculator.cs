/*
 * Computes the size and offset of a text box's edit area inside a grid cell from its orientation
 * and font width factor. For Left and Right orientation the component is limited by the cell
 * width; for other orientations the cell height is the limit. Widths are divided by the font width
 * factor, so a factor below 1 widens the edit area, and offsets multiply by the factor again.
 * CalculateTextLocation picks helpers by orientation and always passes the VAlignment-based offset
 * first and the Alignment-based offset second to ItemLocation.
 */
using Ralsalor.Core.MarkerComponents;
using System.Collections.Generic;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class TextBoxComponentEditAreaCalculator : ITextBoxComponentEditAreaCalculator
    {
        /// <summary>
        /// These are the same factors as the grid size calculator uses. A missing key throws
        /// KeyNotFoundException, and the Settings casts throw InvalidCastException for components
        /// that are not text boxes.
        /// </summary>
        private readonly IDictionary<FontWidth, decimal> fontWidthsMap = new Dictionary<FontWidth, decimal>
        {
            {FontWidth.Normal, 1M},
            {FontWidth.Medium, 0.75M},
            {FontWidth.Low, 0.5M}
        };

        public int CalculateEditAreaWidth(ICellDimension cellDimension, IComponentViewModel component, Orientation orientation)
        {
            var markerWidth = component.MarkerViewModel.Width;
            var textBoxSettings = (ITextBoxSettings) component.Settings;

            if (orientation == Orientation.Left || orientation == Orientation.Right)
            {
                var width = (component.Width > cellDimension.Width)
                    ? cellDimension.Width
                    : component.Width;

                // Example: component 120, cell 100, Medium: min 100 / 0.75 = 133.33, truncated to
                // 133.
                return (int) (width / fontWidthsMap[textBoxSettings.FontWidth]);
            }

            // Other orientations compare the component width with the cell height, then also cap
            // the result at the marker width before dividing by the factor.
            var calculatedWidth = (component.Width > cellDimension.Height)
                ? cellDimension.Height
                : component.Width;

            return (int) ((calculatedWidth > markerWidth ? markerWidth : calculatedWidth) / fontWidthsMap[textBoxSettings.FontWidth]);
        }

        public int CalculateEditAreaHeight(ICellDimension cellDimension, IComponentViewModel component, Orientation orientation)
        {
            // The result is the smaller of component and cell height, so 50 and 40 give 40.
            if (component.Height <= cellDimension.Height)
            {
                return component.Height;
            }

            return cellDimension.Height;
        }

        public ItemLocation CalculateTextLocation(ICellDimension cellDimension, IComponentViewModel component,
            Orientation orientation)
        {
            var textBoxSettings = (ITextBoxSettings) component.Settings;

            if (orientation == Orientation.Left || orientation == Orientation.Right)
            {
                // A component wider than the cell uses the overflow formula; one that fits uses
                // the fill-width formula.
                var leftMargin = (component.Width > cellDimension.Width)
                                      ? GetHorizontalAlignment(component, cellDimension, textBoxSettings)
                                      : GetAlignmentWhenFillWidth(component, textBoxSettings);

                return new ItemLocation(GetVerticalAlignment(cellDimension, component, textBoxSettings), leftMargin);
            }

            var topMargin = GetAlignmentVerticalForVerticalOrientation(component, textBoxSettings);
            return new ItemLocation(GetHorizontalAlignmentForVerticalOrientation(component, cellDimension, textBoxSettings), topMargin);
        }

        private static int GetVerticalAlignment(ICellDimension cellDimension,
            IComponentViewModel component, IGridComponentSettings settings)
        {
            // Only overflow counts, and Center halves it with integer division. Component 57 and
            // cell 50 give 3 for Center, 7 for Bottom and 0 for any other value.
            var difference = System.Math.Max(0, component.Height - cellDimension.Height);
            switch (settings.VAlignment)
            {
                case VAlignment.Center:
                    return difference / 2;
                case VAlignment.Bottom:
                    return difference;
                default:
                    return 0;
            }
        }

        private int GetHorizontalAlignmentForVerticalOrientation(IComponentViewModel component,
            ICellDimension cellDimension, ITextBoxSettings settings)
        {
            var difference = System.Math.Max(0, component.Height - cellDimension.Height);
            // The offset can be negative. Example: Width 100, Normal, Height 40, cell height 30:
            // difference 10 and offset 60, so Center gives 35 and Bottom gives 70.
            var offset = (int) (component.Width * fontWidthsMap[settings.FontWidth] - component.Height);
            switch (settings.VAlignment)
            {
                case VAlignment.Center:
                    return (offset + difference) / 2;
                case VAlignment.Bottom:
                    return offset + difference;
                default:
                    return 0;
            }
        }

        private int GetAlignmentVerticalForVerticalOrientation(IComponentViewModel component, ITextBoxSettings settings)
        {
            // This equals the larger of Height - EditWidth*factor and Height - Width, and is
            // usually negative. Example: Height 40, EditWidth 120, Width 100, Normal: max(-80,
            // -60) = -60, so Right gives -60 and any other value gives -30.
            var calculateWidthOffset = (int) System.Math.Max(-(component.EditWidth * fontWidthsMap[settings.FontWidth] - component.Height),
                -(component.Width - component.Height));
            switch (settings.Alignment)
            {
                case Alignment.Left:
                    return 0;
                case Alignment.Right:
                    return calculateWidthOffset;
                default:
                    return calculateWidthOffset / 2;
            }
        }

        private int GetHorizontalAlignment(IComponentViewModel component,
            ICellDimension cellDimension, ITextBoxSettings settings)
        {
            switch (settings.Alignment)
            {
                case Alignment.Left:
                    // Example: cell 100, Width 120, EditWidth 133, Medium. Left gives
                    // (100-133)*0.75/2 = -12.375, which the cast truncates toward zero to -12. The
                    // default gives (120-133)*0.75/2 = -4.875, so -4.
                    return (int) ((cellDimension.Width - component.EditWidth) * fontWidthsMap[settings.FontWidth] / 2);
                case Alignment.Right:
                    return (int) ((component.Width - (component.EditWidth + cellDimension.Width) / 2) *
                                  fontWidthsMap[settings.FontWidth]);
                default:
                    return (int) ((component.Width - component.EditWidth) * fontWidthsMap[settings.FontWidth] / 2);
            }
        }

        private int GetAlignmentWhenFillWidth(IComponentViewModel component, ITextBoxSettings settings)
        {
            // Example: Width 80, EditWidth 106, Medium gives -26*0.75 = -19.5. Right returns -19,
            // and any other value returns -9 (-9.75 truncated).
            var calculatedWidth = (decimal) (component.Width - component.EditWidth) * fontWidthsMap[settings.FontWidth];
            switch (settings.Alignment)
            {
                case Alignment.Left:
                    return 0;
                case Alignment.Right:
                    return (int) calculatedWidth;
                default:
                    return (int) (calculatedWidth / 2);
            }
        }
    }
}
