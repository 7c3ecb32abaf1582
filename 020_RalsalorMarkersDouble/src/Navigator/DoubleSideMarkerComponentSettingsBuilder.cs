/*
 * Turns a double-sided settings grid into a flat list of component settings for both marker faces.
 * Build fills every front cell and then every back cell with a one-by-one text box. BuildLadder
 * lays each face out transposed and turns edge positions into disabled placeholders. Both append
 * one frame setting last, built from the width, the margins and the grid. The grid is cast without
 * a check, so callers check IsSupported first.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Factories;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Ralsalor.Markers.Double.Navigator
{
    public class DoubleSideMarkerComponentSettingsBuilder : IMarkerComponentSettingsBuilder
    {
        private readonly IMarkerSettingsFactory _markerSettingsFactory;

        public DoubleSideMarkerComponentSettingsBuilder(IMarkerSettingsFactory markerSettingsFactory)
        {
            _markerSettingsFactory = markerSettingsFactory;
        }

        public bool IsSupported(IComponentSettingsGrid settingsGrid)
        {
            return settingsGrid is IDoubleSidedComponentSettingsGrid;
        }

        public IList<IComponentSettings> Build(decimal width, decimal marginTop, decimal marginLeft, IComponentSettingsGrid settingsGrid)
        {
            // Throws InvalidCastException for any grid that IsSupported would reject.
            var doubleSided = (IDoubleSidedComponentSettingsGrid)settingsGrid;
            var allComponents = new List<IComponentSettings>();
            allComponents.AddRange(Build(settingsGrid.Columns, settingsGrid.Rows, MarkerArea.Front));
            allComponents.AddRange(Build(doubleSided.BackColumns, doubleSided.BackRows, MarkerArea.Back));
            // The frame comes after all cell settings, so it is always the final entry in the
            // list.
            allComponents.Add(_markerSettingsFactory.CreateFrameSettingsFor(width, marginTop, marginLeft, doubleSided));
            return allComponents;
        }

        public IList<IComponentSettings> BuildLadder(decimal width, decimal marginTop, decimal marginLeft, IComponentSettingsGrid settingsGrid)
        {
            var doubleSided = (IDoubleSidedComponentSettingsGrid)settingsGrid;
            var allComponents = new List<IComponentSettings>();
            // The face helper receives Rows as its columns argument and Columns as its rows
            // argument, so the ladder is the grid transposed.
            allComponents.AddRange(BuildLadder(settingsGrid.Rows, settingsGrid.Columns, MarkerArea.Front));
            allComponents.AddRange(BuildLadder(doubleSided.BackRows, doubleSided.BackColumns, MarkerArea.Back));
            allComponents.Add(_markerSettingsFactory.CreateFrameSettingsFor(width, marginTop, marginLeft, doubleSided));
            return allComponents;
        }

        /// <summary>
        /// Separated and percentage layouts are not offered for double-sided grids, and both throw
        /// NotSupportedException.
        /// </summary>
        public IList<IComponentSettings> BuildSeparated(decimal width, decimal marginTop, decimal marginLeft, IComponentSettingsGrid settingsGrid)
        {
            throw new NotSupportedException();
        }

        public IList<IComponentSettings> BuildPct(decimal width, decimal marginTop, decimal marginLeft, IComponentSettingsGrid settingsGrid)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Emits rows × columns text boxes in row-major order, each with a fresh Guid and a span of
        /// 1. A zero in either count yields an empty list.
        /// </summary>
        private List<IComponentSettings> Build(int columns, int rows, int area)
        {
            var result = new List<IComponentSettings>();
            for (var row = 0; row < rows; row++)
            {
                for (var col = 0; col < columns; col++)
                {
                    result.Add(_markerSettingsFactory.CreateTextBoxSettingsFor(Guid.NewGuid(), row, col, 1, 1, area));
                }
            }

            return result;
        }

        private List<IComponentSettings> BuildLadder(int columns, int rows, int area)
        {
            var result = new List<IComponentSettings>();
            // The back face disables positions 0, 1 and the last one, and the front disables only
            // 0 and the last. With columns = 5 the front set is {0, 4}, so text boxes get Locus 5.
            // The back set is {0, 1, 4}, which also gives 5.
            var disabledColumns = area == MarkerArea.Back ? new[] { 0, 1, columns - 1 } : new[] { 0, columns - 1 };
            var lastSideWidthIndex = disabledColumns.Max() + 1;
            for (var row = 0; row < rows; row++)
            {
                for (var col = 0; col < columns; col++)
                {
                    if (disabledColumns.Contains(col))
                    {
                        var settings = _markerSettingsFactory.CreateDisabledSettingsFor(Guid.NewGuid());
                        settings.ColSpan = 1;
                        settings.RowSpan = 1;
                        // Row and Col are filled from the loop indices crosswise. This matches the
                        // text-box call below, which passes col as the row and row as the column.
                        settings.Row = col;
                        settings.Col = row;
                        settings.Area = area;
                        settings.Alignment = Alignment.Center;
                        settings.VAlignment = VAlignment.Top;
                        // Each disabled cell keeps its own position as its Locus.
                        settings.Locus = col;
                        result.Add(settings);
                    }
                    else
                    {
                        var settings = _markerSettingsFactory.CreateTextBoxSettingsFor(Guid.NewGuid(), col, row, 1, 1, area);
                        settings.Locus = lastSideWidthIndex;
                        result.Add(settings);
                    }
                }
            }

            return result;
        }
    }
}
