/*
 * Computes the size and position of a component's edit area inside a grid cell. Horizontal and
 * HorizontalMirrored share one layout, and every other orientation is handled as sideways. Width
 * is clamped to the cell and divided by the scale, and height is clamped to the cell. The location
 * is built from private helpers, chosen by orientation and by whether the component fits the cell,
 * that map the component's Alignment or VAlignment to an offset.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using System;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using Orientation = Norbeza.Core.Components.Enums.Orientation;
using Alignment = Norbeza.Core.Components.Enums.Alignment;
using VAlignment = Norbeza.Core.Components.Enums.VAlignment;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class EditComponentEditAreaCalculator : IEditComponentEditAreaCalculator
    {
        /// <inheritdoc />
        public int CalculateEditAreaWidth(ICellDimension cellDimension, IComponentViewModel component, Orientation orientation, decimal scale)
        {
            var resolution = component.MarkerViewModel.Width;

            if (orientation == Orientation.HorizontalMirrored || orientation == Orientation.Horizontal)
            {
                // Example: component width 300, cell width 200 and scale 2 give 100; the int cast
                // drops any fraction.
                return (int)((Math.Min(component.Width, cellDimension.Width)) / scale);
            }
            else
            {
                // Sideways, the cell height bounds the width, and the marker's Width is a further
                // cap.
                var maximumComponentWidth = Math.Min(component.Width, cellDimension.Height);
                return (int)((Math.Min(maximumComponentWidth, resolution)) / scale);
            }
        }

        /// <inheritdoc />
        public int CalculateEditAreaHeight(ICellDimension cellDimension, IComponentViewModel component, Orientation orientation, decimal scale)
        {
            // Height is the smaller of component and cell height; orientation and scale are not
            // used.
            return component.Height > cellDimension.Height ? cellDimension.Height : component.Height;
        }

        /// <inheritdoc />
        public ItemLocation CalculateComponentLocation(ICellDimension cellDimension, IComponentViewModel component, Orientation orientation, decimal scale)
        {
            var componentSettings = (IGridComponentSettings)component.Settings;

            if (orientation == Orientation.HorizontalMirrored || orientation == Orientation.Horizontal)
            {
                // A component that fits the cell width uses the simple alignment offset; a wider
                // one uses the overload that also takes the cell into account.
                var x = component.Width <= cellDimension.Width
                    ? CalculateHorizontalValueForNormalOrientation(component, componentSettings, scale)
                    : CalculateHorizontalValueForNormalOrientation(component, cellDimension, componentSettings, scale);

                // The vertical value is the first ItemLocation argument and the horizontal one the
                // second; the sideways branch keeps the same order.
                return new ItemLocation(CalculateVerticalValueForNormalOrientation(cellDimension, component, componentSettings), x);
            }
            else
            {
                var y = CalculateHorizontalValueForSideWayOrientation(component, componentSettings, scale);
                return new ItemLocation(CalculateVerticalValueForSideWayOrientation(component, cellDimension, componentSettings, scale), y);
            }
        }

        private static int CalculateVerticalValueForNormalOrientation(ICellDimension cellDimension, IComponentViewModel component, IGridComponentSettings componentSettings)
        {
            // Only overflow counts, so a component no taller than the cell gives 0 for every
            // alignment. Height 50 in a 40 cell gives 10, so Middle returns 5 and Bottom 10.
            var difference = Math.Max(0, component.Height - cellDimension.Height);

            switch (componentSettings.VAlignment)
            {
                case VAlignment.Middle:
                    return difference / 2;

                case VAlignment.Bottom:
                    return difference;

                case VAlignment.Top:
                default:
                    return 0;
            }
        }

        private static int CalculateVerticalValueForSideWayOrientation(IComponentViewModel component, ICellDimension cellDimension, IGridComponentSettings componentSettings, decimal scale)
        {
            var difference = Math.Max(0, component.Height - cellDimension.Height);
            // Example: width 100, scale 0.5 and height 30 give offset 20; with no overflow, Middle
            // returns 10 and Bottom 20.
            var offset = (int)((component.Width * scale) - component.Height);

            switch (componentSettings.VAlignment)
            {
                case VAlignment.Middle:
                    return (offset + difference) / 2;

                case VAlignment.Bottom:
                    return offset + difference;

                case VAlignment.Top:
                default:
                    return 0;
            }
        }

        private static int CalculateHorizontalValueForSideWayOrientation(IComponentViewModel component, IGridComponentSettings componentSettings, decimal scale)
        {
            // Both terms are negated, and Math.Max keeps the one closer to zero. EditWidth 80,
            // scale 1, height 30 and width 100 give max(-50, -70) = -50, so Right returns -50 and
            // Center -25; the int cast happens before the halving.
            var maximumOffset = Math.Max(-((component.EditWidth * scale) - component.Height), -(component.Width - component.Height));
            switch (componentSettings.Alignment)
            {
                case Alignment.Left:
                    return 0;

                case Alignment.Right:
                    return (int)maximumOffset;

                case Alignment.Center:
                default:
                    return (int)maximumOffset / 2;
            }
        }

        private static int CalculateHorizontalValueForNormalOrientation(IComponentViewModel component, ICellDimension cellDimension, IGridComponentSettings componentSettings, decimal scale)
        {
            // Used when the component is wider than the cell. With width 300, cell width 200,
            // EditWidth 100 and scale 1, Left gives 50, Right 150 and Center 100.
            switch (componentSettings.Alignment)
            {
                case Alignment.Left:
                    return (int)(((cellDimension.Width - component.EditWidth) * scale) / 2);

                case Alignment.Right:
                    return (int)(((component.Width - ((component.EditWidth + cellDimension.Width) / 2m)) * scale));

                case Alignment.Center:
                default:
                    return (int)(((component.Width - component.EditWidth) * scale) / 2);
            }
        }

        private static int CalculateHorizontalValueForNormalOrientation(IComponentViewModel component, IGridComponentSettings componentSettings, decimal scale)
        {
            // The free space is scaled before the cast, so Right gets all of it, Center half and
            // Left none; alignments outside these three fall back to Center.
            var difference = (component.Width - component.EditWidth) * scale;

            switch (componentSettings.Alignment)
            {
                case Alignment.Left:
                    return 0;

                case Alignment.Right:
                    return (int)difference;

                case Alignment.Center:
                default:
                    return (int)(difference / 2);
            }
        }
    }
}
