/*
 * Copies grid component layout and frame row and column sizing from a source set of component
 * settings onto a target set. AdjustComponents replaces target grid cells of one area with clones
 * of the matching source cells, shifting rows when the grids differ in size. It then builds a
 * row-by-column array from the result and passes it to the injected repairer. AdjustFrame rescales
 * the target frame's row heights to the source's proportions while keeping the target's total
 * height. It does this for the front area and, when both frames are double-sided, the back area.
 * Both methods change the target list and its frame settings in place.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using System;
using System.Collections.Generic;
using System.Linq;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;

namespace Ralsalor.Printing.GridReliant.Services.MediaChangeServices
{
    public class DefaultTemplateAdjustmentService : IDefaultTemplateAdjustmentService
    {
        /// <summary>
        /// Receives the rebuilt component grid at the end of AdjustComponents.
        /// </summary>
        private readonly IMissingFrameRepairer missingFrameRepairer;

        public DefaultTemplateAdjustmentService(IMissingFrameRepairer missingFrameRepairer)
        {
            this.missingFrameRepairer = missingFrameRepairer;
        }

        /// <summary>
        /// Only components whose Area equals area are read or replaced. Max throws when either
        /// filtered list is empty, and Single throws unless each copied source cell has exactly one
        /// target cell at the same column and the shifted row.
        /// </summary>
        public void AdjustComponents(IList<IComponentSettings> sourceSettings, IList<IComponentSettings> targetSettings, int area)
        {
            var gridComponentSettings = sourceSettings.OfType<IGridComponentSettings>().Where(e => e.Area == area).ToList();
            var gridTargetComponents = targetSettings.OfType<IGridComponentSettings>().Where(e => e.Area == area).ToList();

            // The column count assumes source columns are numbered from 0 without gaps.
            var sourceCols = gridComponentSettings.Max(e => e.Col) + 1;

            // The highest Locus in each grid selects the rows to align on.
            var sourceRowOrder = gridComponentSettings.Max(e => e.Locus);
            var targetRowOrder = gridTargetComponents.Max(e => e.Locus);

            var sourceRows = gridComponentSettings.Where(e => e.Locus == sourceRowOrder).Select(e => e.Row).Distinct().OrderBy(e => e).ToList();
            var targetRows = gridTargetComponents.Where(e => e.Locus == targetRowOrder).Select(e => e.Row).Distinct().OrderBy(e => e).ToList();

            // This is the offset between the lowest selected rows: source rows {3,4} and target
            // rows {5,6} give 2, so source row 3 lands on target row 5.
            var extentRows = targetRows.OrderBy(e => e).ToList()[0] - sourceRows.OrderBy(e => e).ToList()[0];
            // When both grids hold the same number of cells no shift is applied, and every source
            // row is copied, not only those at the highest Locus.
            if (gridComponentSettings.Count == gridTargetComponents.Count)
            {
                extentRows = 0;
                sourceRows = gridComponentSettings.Select(e => e.Row).Distinct().OrderBy(e => e).ToList();
            }

            foreach (var sourceRow in sourceRows)
            {
                for (var sourceCol = 0; sourceCol < sourceCols; sourceCol++)
                {
                    var targetRow = sourceRow + extentRows;

                    var targetSetting = gridTargetComponents.Single(e => e.Row == targetRow && e.Col == sourceCol);
                    var targetLocus = targetSetting.Locus;

                    // A clone is inserted so the source list keeps its own object; the clone takes
                    // the replaced cell's Locus and row.
                    var sourceSetting =
                        (IGridComponentSettings)gridComponentSettings.Single(e => e.Row == sourceRow && e.Col == sourceCol).Clone();
                    sourceSetting.Locus = targetLocus;
                    sourceSetting.Row = targetRow;

                    // Replacing at the same index keeps the order of targetSettings unchanged.
                    var targetSettingIndex = targetSettings.IndexOf(targetSetting);
                    targetSettings.RemoveAt(targetSettingIndex);
                    targetSettings.Insert(targetSettingIndex, sourceSetting);
                }
            }

            // The list is read again after the replacements so the array holds the inserted
            // clones.
            var components = targetSettings.OfType<IGridComponentSettings>().Where(e => e.Area == area).ToList();
            var componentsSetting = CreateGridFromSource(components);
            missingFrameRepairer.Repair(componentsSetting);
        }

        public void AdjustFrame(IList<IComponentSettings> sourceSettings, IList<IComponentSettings> targetSettings)
        {
            // Each list must contain exactly one frame setting, or Single throws.
            var sourceFrameSetting = sourceSettings.OfType<IFrameSettings>().Single();
            var targetFrameSetting = targetSettings.OfType<IFrameSettings>().Single();

            AdjustFrameArea
            (
                sourceSettings,
                targetSettings,
                MarkerArea.Front,
                sourceFrameSetting.Rows,
                targetFrameSetting.Rows,
                sourceFrameSetting.Columns,
                targetFrameSetting.Columns
            );
            // The back area is adjusted only when both the source and target frames are
            // double-sided.
            if (sourceFrameSetting is IDoubleSideFrameSettings frameSetting)
            {
                if (targetFrameSetting is IDoubleSideFrameSettings targetSetting)
                {
                    AdjustFrameArea
                    (
                        sourceSettings,
                        targetSettings,
                        MarkerArea.Back,
                        frameSetting.BackRows,
                        targetSetting.BackRows,
                        frameSetting.BackColumns,
                        targetSetting.BackColumns
                    );
                }
            }
        }

        /// <summary>
        /// Row heights are looked up by the Row numbers of the components at the highest Locus, and
        /// the i-th such target row receives the i-th source row's share.
        /// </summary>
        private static void AdjustFrameArea(IList<IComponentSettings> sourceSettings, IList<IComponentSettings> targetSettings, int area,
            IList<decimal> sourceRows, IList<decimal> targetRows,
            IList<decimal> sourceColumns, IList<decimal> targetColumns)
        {
            var components = sourceSettings.OfType<IGridComponentSettings>().Where(e => e.Area == area).ToList();
            var gridComponentSettings = targetSettings.OfType<IGridComponentSettings>().Where(e => e.Area == area).ToList();

            var sourceOrder = components.Max(e => e.Locus);
            var targetOrder = gridComponentSettings.Max(e => e.Locus);

            var sourceRowIndexList = GetSourceRowOrderByLocus(components, sourceOrder);
            var targetRowIndexList = GetSourceRowOrderByLocus(gridComponentSettings, targetOrder);

            // Source heights 30 and 60 with a target total of 120 give shares of about 33.33 and
            // 66.67 percent, scaled to 40 and 80. A zero source total makes the division throw.
            var sourceOldHeight = sourceRowIndexList.Select(e => sourceRows[e]).ToList();
            var sourceTotalHeight = sourceOldHeight.Sum();
            var targetTotalHeight = targetRowIndexList.Select(e => targetRows[e]).Sum();

            //rows rated
            var newTargetRows = sourceOldHeight.Select(e => e / sourceTotalHeight * 100).ToList();
            //calculated params correction the deviation after rounding
            CorrectionParams(newTargetRows, 100);
            //rows scaled
            var scaledTargetRows = newTargetRows.Select(e => e * targetTotalHeight / 100).ToList();
            //calculated params correction the deviation after scale
            CorrectionParams(scaledTargetRows, targetTotalHeight);
            //params of component2 modified
            var index = 0;
            // This writes into the frame's own row list, so the target frame changes in place.
            foreach (var ti in targetRowIndexList)
            {
                targetRows[ti] = scaledTargetRows[index++];
            }

            //lens list clone
            if (targetColumns.Count <= sourceColumns.Count)
            {
                // When the target has no more columns than the source, its column widths are
                // replaced, in the same list, by the source's widths.
                targetColumns.Clear();
                targetColumns.AddRange(sourceColumns);
            }
        }

        /// <summary>
        /// Returns the distinct Row numbers, in ascending order, of the components at the given
        /// Locus.
        /// </summary>
        private static IList<int> GetSourceRowOrderByLocus(IEnumerable<IGridComponentSettings> components, int order)
        {
            return components.Where(e => e.Locus == order).Select(e => e.Row).Distinct().OrderBy(e => e).ToList();
        }

        /// <summary>
        /// Adds the gap between the wanted total and the current sum to the last element, so
        /// rounding from decimal division cannot leave the sum off diff. An empty list gives index
        /// -1 and throws.
        /// </summary>
        private static void CorrectionParams(IList<decimal> source, decimal diff)
        {
            var sum = source.Sum();
            var dif = diff - sum;
            source[source.Count -1] += dif;
        }

        /// <summary>
        /// The array size comes from distinct row and column counts, so Row and Col must run from 0
        /// without gaps or the indexing throws. Positions with no component stay null.
        /// </summary>
        private static IGridComponentSettings[,] CreateGridFromSource(IList<IGridComponentSettings> components)
        {
            var rows = components.Select(e => e.Row).Distinct().Count();
            var cols = components.Select(e => e.Col).Distinct().Count();
            var result = new IGridComponentSettings[rows, cols];
            foreach (var item in components)
            {
                result[item.Row, item.Col] = item;
            }

            return result;
        }

    }
}
