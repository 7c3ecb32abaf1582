/*
 * Computes each side's padding, in millimetres, for a component in a grid and shares it with
 * adjacent components in the same area. A side's padding is the larger of the component's own
 * padding on that side and the largest padding on the facing side of any neighbour along that
 * edge. A neighbour is matched by its starting Row or Col only. A neighbour that begins outside
 * the component's span, or sits a column further away while spanning up to this edge, is not
 * counted. GetPadding counts a side only when it has a padding above 0.125 and a frame line type
 * other than None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Services
{
    public class CellPaddingCalculator : ICellPaddingCalculator
    {
        public double CalculatePaddingLeft(IGridComponentSettings settings, IList<IGridComponentSettings> components)
        {
            // Left neighbours sit in column Col - 1 and start in a row within [Row, Row +
            // RowSpan). For example, Row 2 with RowSpan 2 accepts neighbours starting in row 2 or
            // 3.
            IGridComponentSettings[] leftNeighbours = components
                .Where(component => component.Area == settings.Area && 
                                    component.Col == settings.Col - 1 &&
                                    component.Row >= settings.Row && 
                                    component.Row < settings.Row + settings.RowSpan)
                .ToArray();

            // Max throws on an empty sequence, so the length check supplies 0 when there is no
            // neighbour.
            double fromLeftNeighbour =
                leftNeighbours.Length > 0
                    ? leftNeighbours.Select(componentSettings => GetPadding(componentSettings.CellFeatures.Right)).Max()
                    : 0;

            double fromComponent = GetPadding(settings.CellFeatures.Left);

            // Taking the maximum keeps a shared edge from being padded twice. Own padding 1.0 and
            // a neighbour's right padding 2.0 give 2.0.
            return Math.Max(fromLeftNeighbour, fromComponent);
        }

        public double CalculatePaddingRight(IGridComponentSettings settings, IList<IGridComponentSettings> components)
        {
            // The right neighbour column is the first column past the span. For example, Col 1
            // with ColSpan 3 looks at column 4.
            IGridComponentSettings[] rightNeighbours = components
                .Where(component => component.Area == settings.Area && 
                                    component.Col == settings.Col + settings.ColSpan &&
                                    component.Row >= settings.Row && 
                                    component.Row < settings.Row + settings.RowSpan)
                .ToArray();

            double fromRightNeighbour =
                rightNeighbours.Length > 0
                    ? rightNeighbours.Select(componentSettings => GetPadding(componentSettings.CellFeatures.Left)).Max()
                    : 0;

            double fromComponent = GetPadding(settings.CellFeatures.Right);

            return Math.Max(fromRightNeighbour, fromComponent);
        }

        public double CalculatePaddingTop(IGridComponentSettings settings, IList<IGridComponentSettings> components)
        {
            // Top neighbours sit in row Row - 1 and start in a column within [Col, Col + ColSpan).
            IGridComponentSettings[] topNeighbours = components
                .Where(component => component.Area == settings.Area &&
                                    component.Row == settings.Row - 1 &&
                                    component.Col >= settings.Col &&
                                    component.Col < settings.Col + settings.ColSpan)
                .ToArray();

            double fromTopNeighbour =
                topNeighbours.Length > 0
                    ? topNeighbours.Select(componentSettings => GetPadding(componentSettings.CellFeatures.Bottom)).Max()
                    : 0;

            double fromComponent = GetPadding(settings.CellFeatures.Top);

            return Math.Max(fromTopNeighbour, fromComponent);
        }

        public double CalculatePaddingBottom(IGridComponentSettings settings, IList<IGridComponentSettings> components)
        {
            // The bottom neighbour row is Row + RowSpan, the first row below the span.
            IGridComponentSettings[] bottomNeighbours = components
                .Where(component => component.Area == settings.Area && 
                                    component.Row == settings.Row + settings.RowSpan &&
                                    component.Col >= settings.Col && 
                                    component.Col < settings.Col + settings.ColSpan)
                .ToArray();

            double fromBottomNeighbour =
                bottomNeighbours.Length > 0
                    ? bottomNeighbours.Select(componentSettings => GetPadding(componentSettings.CellFeatures.Top)).Max()
                    : 0;

            double fromComponent = GetPadding(settings.CellFeatures.Bottom);

            return Math.Max(fromBottomNeighbour, fromComponent);
        }

        private static double GetPadding(ICellSideFeatures cellSideFeatures)
        {
            // Values up to and including 0.125 count as no padding, so 0.125 gives 0 and 0.126 is
            // kept. A side whose frame line type is None gives 0 whatever its padding.
            if (!cellSideFeatures.Padding.HasValue || 
                cellSideFeatures.Padding.Value <= 0.125m ||
                cellSideFeatures.Type == Norbeza.Core.Components.Enums.FrameLineType.None)
            {
                return 0;
            }

            return (double) cellSideFeatures.Padding;
        }
    }
}
