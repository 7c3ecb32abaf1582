/*
 * Mirrors the grid components of one area. Column order is reversed across the whole grid, and row
 * order is reversed separately within each locus, with left/right and top/bottom frame line types
 * swapped to match. Rotate runs the steps in a fixed order: it first flips sizes and Col/Row
 * indices, then rebuilds the cell rectangles from the new sizes. Last, it repairs frame lines by
 * reading the updated indices through a column-by-row matrix. The grid dimension lists and the
 * component settings are changed in place.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Models;
    using Norbeza.Core.Components.Enums;
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;

    using Printing.GridReliant.Services;

    public class LadderComponentsRotateService : IAdvancedComponentsRotateService
    {
        public void Rotate(IMarkerGridDimension gridDimension, IList<IComponentSettings> componentSettings, int area)
        {
            RotateColumns(gridDimension.ColumnsDimension, componentSettings.OfType<IGridComponentSettings>(), area);
            RotateRows(gridDimension.RowsDimension, componentSettings.OfType<IGridComponentSettings>(), area);

            RecalcDimensions(gridDimension);

            RotateByDirection(componentSettings.OfType<IGridComponentSettings>(), gridDimension.ColumnsDimension.Count, area);
        }

        /// <summary>
        /// Rebuilds every cell from the reversed sizes while keeping the grid's original top-left
        /// corner; with origin left 5 and columns [10, 20], the cells start at 5 and 15. Min throws
        /// if there are no cells.
        /// </summary>
        private static void RecalcDimensions(IMarkerGridDimension gridDimension)
        {
            var currentTop = gridDimension.CellsDimension.SelectMany(xx => xx).Min(xx => xx.Top);
            var currentLeft = gridDimension.CellsDimension.SelectMany(xx => xx).Min(xx => xx.Left);

            for (int i = 0; i < gridDimension.RowsDimension.Count; i++)
            {
                int cellLeft = currentLeft;
                for (int j = 0; j < gridDimension.ColumnsDimension.Count; j++)
                {
                    gridDimension.CellsDimension[i][j] = new CellDimension(gridDimension.ColumnsDimension[j], gridDimension.RowsDimension[i], currentTop, cellLeft);
                    cellLeft += gridDimension.ColumnsDimension[j];
                }

                currentTop += gridDimension.RowsDimension[i];
            }
        }
        
        private static void RotateColumns(IList<int> columns, IEnumerable<IGridComponentSettings> componentSettings, int area)
        {
            // Maps each index i to its mirror, count - 1 - i; with 3 columns, 0 goes to 2, 1 stays
            // 1, and 2 goes to 0.
            var keys = Enumerable.Range(0, columns.Count).ToList();
            var dictionary = new Dictionary<int, int>();
            for (var i = 0; i < keys.Count; i++)
            {
                dictionary.Add(keys[i], keys[keys.Count - i - 1]);
            }

            // The widths are copied first because writing columns in place while reading from them
            // would overwrite widths that have not yet moved.
            var tempList = columns.Reverse().ToList();
            for (var i = 0; i < columns.Count; i++)
            {
                columns[i] = tempList[i];
            }

            foreach (var componentSetting in componentSettings.Where(x => x.Area == area))
            {
                // A component whose Col lies outside the column range is left untouched; each
                // mirrored component swaps its left and right frame line types.
                if (dictionary.ContainsKey(componentSetting.Col))
                {
                    componentSetting.Col = dictionary[componentSetting.Col];
                    var oldLeft = componentSetting.CellFeatures.Left.Type;
                    var right = componentSetting.CellFeatures.Right.Type;
                    componentSetting.CellFeatures.Left.Type = right;
                    componentSetting.CellFeatures.Right.Type = oldLeft;
                }
            }
        }

        private static void RotateRows(IList<int> rows, IEnumerable<IGridComponentSettings> componentSettings, int area)
        {
            // Each locus is reversed on its own, using the sorted distinct rows that its
            // components occupy in this area.
            var areaComponents = componentSettings.Where(x => x.Area == area).ToList();
            var diffLoci = areaComponents.Select(x => x.Locus).Distinct();
            foreach (var diffLocus in diffLoci)
            {
                var oldKeys = areaComponents.Where(x => x.Locus == diffLocus).Select(x => x.Row).Distinct().OrderBy(x => x).ToList();
                RotateLocusedRows(rows, oldKeys, areaComponents);
            }
        }

        private static void RotateLocusedRows(IList<int> rows, IList<int> oldKeys, IList<IGridComponentSettings> areaComponents)
        {
            var dictionary = new Dictionary<int, int>();
            for (var i = 0; i < oldKeys.Count; i++)
            {
                dictionary.Add(oldKeys[i], oldKeys[oldKeys.Count - i - 1]);
            }

            // Takes Count consecutive sizes starting at the smallest key and writes them back,
            // reversed, to the key positions; keys [2, 3, 4] swap rows 2 and 4 and keep row 3.
            var tempList = rows.Skip(oldKeys.First()).Take(oldKeys.Count).Reverse().ToList();
            var j = 0;
            foreach (var oldKey in oldKeys)
            {
                rows[oldKey] = tempList[j];
                j++;
            }

            // Remaps every component in the area whose Row is one of the keys, whatever its locus,
            // and swaps its top and bottom frame line types.
            foreach (var componentSetting in areaComponents)
            {
                if (dictionary.ContainsKey(componentSetting.Row))
                {
                    componentSetting.Row = dictionary[componentSetting.Row];
                    var top = componentSetting.CellFeatures.Top.Type;
                    var bottom = componentSetting.CellFeatures.Bottom.Type;
                    componentSetting.CellFeatures.Top.Type = bottom;
                    componentSetting.CellFeatures.Bottom.Type = top;
                }
            }
        }
        
        private static void RotateByDirection(IEnumerable<IGridComponentSettings> componentSettings, int columnsCount, int area)
        {
            var areaComponents = componentSettings.Where(x => x.Area == area);
            // matrix[i] holds column i's components indexed by Row, so this step relies on the
            // indices having already been rotated.
            var matrix = GetComponentMatrix(areaComponents, columnsCount, area);

            for (var i = 0; i < matrix.Length; i++)
            {
                var loci = matrix[i].Select(x => x.Locus).Distinct().ToList();

                // The block with the highest locus in the column keeps its outer lines: its top
                // and bottom types are copied onto the adjacent components outside the block, if
                // there are any.
                var max = loci.Max();
                var currentMaxLocusIndex = loci.IndexOf(max);

                var topOfMaxLocus = matrix[i].First(x => x.Locus == loci[currentMaxLocusIndex]);
                var bottomOfMaxLocus = matrix[i].Last(x => x.Locus == loci[currentMaxLocusIndex]);

                // Row is used as the index into the column array. A block that touches the first
                // or last row of the column has no neighbour on that side.
                var previousComponent = topOfMaxLocus.Row > 0 ? matrix[i][topOfMaxLocus.Row - 1] : null;
                var nextComponent = bottomOfMaxLocus.Row + 1 < matrix[i].Length ? matrix[i][bottomOfMaxLocus.Row + 1] : null;

                if (previousComponent != null)
                {
                    previousComponent.CellFeatures.Bottom.Type = topOfMaxLocus.CellFeatures.Top.Type;
                }

                if (nextComponent != null)
                {
                    nextComponent.CellFeatures.Top.Type = bottomOfMaxLocus.CellFeatures.Bottom.Type;
                }

                for (var j = 0; j < loci.Count - 1; j++)
                {
                    // Clears the boundary between neighbouring loci j and j + 1 unless j is max -
                    // 1, max or max + 1; with four loci and the max at index 0, only the boundary
                    // between loci 2 and 3 is cleared.
                    if (j + 1 != currentMaxLocusIndex && j - 1 != currentMaxLocusIndex && j != currentMaxLocusIndex)
                    {
                        var lastLocalComponent = matrix[i].Last(x => x.Locus == loci[j]);
                        var firstLocalComponent = matrix[i].First(x => x.Locus == loci[j + 1]);

                        lastLocalComponent.CellFeatures.Bottom.Type = FrameLineType.None;
                        firstLocalComponent.CellFeatures.Top.Type = FrameLineType.None;
                    }
                }

                // The outermost edges of each column end without a line.
                matrix[i].First().CellFeatures.Top.Type = FrameLineType.None;
                matrix[i].Last().CellFeatures.Bottom.Type = FrameLineType.None;
            }
        }
        
        private static IGridComponentSettings[][] GetComponentMatrix(IEnumerable<IGridComponentSettings> components, int columnsCount, int area)
        {
            // A column with no components in the area stays null.
            var result = new IGridComponentSettings[columnsCount][];

            foreach (var group in components.Where(x => x.Area == area).GroupBy(x => x.Col))
            {
                result[group.Key] = new IGridComponentSettings[group.Count()];

                foreach (var component in group)
                {
                    // Each column array is sized by that column's component count, so Row must lie
                    // between 0 and count - 1, or the assignment throws.
                    result[component.Col][component.Row] = component;
                }
            }

            return result;
        }
    }
}
