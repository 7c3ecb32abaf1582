/*
 * Computes how far each outer side of a grid area is inset by its frame. For each side, it takes
 * the thickest solid line among the area's components on that edge, then halves and scales it by
 * the resolution's MillimetersToDpiFactor. CalculateFor selects the components for each edge, and
 * GetThicknessFor reduces them to one value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public class OuterFrameOffsetCalculator : IOuterFrameOffsetCalculator
    {
        private static readonly decimal DefaultFrameLineThickness = 0.25M;

        public IOuterFrameOffset CalculateFor(IList<IGridComponentSettings> componentSettings, int area, IResolution resolution)
        {
            // The last column and row are taken over all components, not only the given area. A
            // component counts for the right or bottom edge only when its own Col or Row equals
            // them. An empty list makes Max throw.
            var maxColumn = componentSettings.Max(settings => settings.Col);
            var maxRow = componentSettings.Max(settings => settings.Row);

            var left = GetThicknessFor(componentSettings, settings => settings.Area == area && settings.Col == 0 && settings.CellFeatures.Left.Type == FrameLineType.Solid, settings => settings.CellFeatures.Left.Thickness, resolution);
            var top = GetThicknessFor(componentSettings, settings => settings.Area == area && settings.Row == 0 && settings.CellFeatures.Top.Type == FrameLineType.Solid, settings => settings.CellFeatures.Top.Thickness, resolution);
            var right = GetThicknessFor(componentSettings, settings => settings.Area == area && settings.Col == maxColumn && settings.CellFeatures.Right.Type == FrameLineType.Solid, settings => settings.CellFeatures.Right.Thickness, resolution);
            var bottom = GetThicknessFor(componentSettings, settings => settings.Area == area && settings.Row == maxRow && settings.CellFeatures.Bottom.Type == FrameLineType.Solid, settings => settings.CellFeatures.Bottom.Thickness, resolution);

            return new OuterFrameOffset
            {
                Left = left,
                Top = top,
                Right = right,
                Bottom = bottom,
            };
        }

        /// <summary>
        /// Returns 0 when no component matches. A matching side with no thickness set counts as
        /// 0.25 mm.
        /// </summary>
        private static decimal GetThicknessFor(
            IList<IGridComponentSettings> componentSettings,
            Func<IGridComponentSettings, bool> predicate,
            Func<IGridComponentSettings, decimal?> selectFunction,
            IResolution resolution)
        {
            var items = componentSettings.Where(predicate).Select(selectFunction).ToList();

            if (!items.Any())
            {
                return 0M;
            }

            // Example: lines of 0.5 mm and unset, with a factor of 8, give 0.5 × 8 × 0.5 = 2.
            return items.Max(value => value ?? DefaultFrameLineThickness) * resolution.MillimetersToDpiFactor * 0.5M;
        }
    }
}
