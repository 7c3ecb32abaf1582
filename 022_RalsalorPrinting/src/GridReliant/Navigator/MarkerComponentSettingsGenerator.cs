/*
 * Builds the flat list of component settings for a marker: one settings object per grid cell,
 * followed by a single frame settings object for the whole grid. The count-based entry points
 * split 100 into equal row and column parts, while the ladder entry points take the parts as given
 * and turn certain rows into disabled cells. In the two-sided forms the front cells come first,
 * then the back cells, then the frame. The injected factory creates every settings object, and the
 * class keeps no other state.
 */
namespace Ralsalor.Printing.GridReliant.Navigator
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Ralsalor.Core.Factories;
    using Ralsalor.Core.MarkerComponents;

    public class MarkerComponentSettingsGenerator : IMarkerComponentSettingsGenerator
    {
        private readonly IMarkerSettingsFactory _markerSettingsFactory;

        public MarkerComponentSettingsGenerator(IMarkerSettingsFactory markerSettingsFactory)
        {
            this._markerSettingsFactory = markerSettingsFactory;
        }

        public IList<IComponentSettings> GenerateFor(
            decimal width,
            decimal marginTop,
            decimal marginLeft,
            int colNumber,
            int rowNumber)
        {
            return this.Generate(width, new Margin(marginTop, marginLeft), colNumber, rowNumber, false, 0, 0);
        }

        /// <summary>
        /// Shared path for the count-based entry points; backColumnNumber and backRowNumber are
        /// read only when doubleSide is true, which is why GenerateFor passes zeros.
        /// </summary>
        private IList<IComponentSettings> Generate(
            decimal width,
            Margin margin,
            int colNumber,
            int rowNumber,
            bool doubleSide,
            int backColumnNumber,
            int backRowNumber)
        {
            // Each part is a percentage share, e.g. 3 rows give 33.3, 33.3 and 33.4.
            List<decimal> rows = SplitToParts(rowNumber);
            List<decimal> cols = SplitToParts(colNumber);

            // Front cells are added first and in row-major order: all columns of row 0, then row
            // 1, and so on.
            var componentSettingses =
                this.CreateCellsSettings(colNumber, rowNumber, MarkerArea.Front);

            if (doubleSide)
            {
                List<decimal> backRows = SplitToParts(backRowNumber);
                List<decimal> backCols = SplitToParts(backColumnNumber);

                // Back cells follow the front cells; in both branches the frame is appended last,
                // after every cell.
                componentSettingses.AddRange(this.CreateCellsSettings(backColumnNumber, backRowNumber, MarkerArea.Back));

                // The factory takes the back parts ahead of the front parts, so keep this argument
                // order when editing the call.
                componentSettingses.Add(
                    this._markerSettingsFactory.CreateDoubleSideFrameSettingsFor(
                        width,
                        margin.MarginTop,
                        margin.MarginLeft,
                        backRows,
                        backCols,
                        rows,
                        cols));
            }
            else
            {
                // The one-sided frame receives the counts as well as the parts derived from them.
                componentSettingses.Add(
                    this._markerSettingsFactory.CreateFrameSettingsFor(
                        width,
                        margin.MarginTop,
                        margin.MarginLeft,
                        colNumber,
                        rowNumber,
                        rows,
                        cols));
            }

            return componentSettingses;
        }

        /// <summary>
        /// Creates one text box per cell, each with a fresh Guid, a span of one row and one column,
        /// and the given area; a zero count on either axis gives an empty list.
        /// </summary>
        private List<IComponentSettings> CreateCellsSettings(int colNumber, int rowNumber, int area)
        {
            var componentSettingses = new List<IComponentSettings>();
            for (int i = 0; i < rowNumber; i++)
            {
                for (int j = 0; j < colNumber; j++)
                {
                    componentSettingses.Add(
                        this._markerSettingsFactory.CreateTextBoxSettingsFor(
                            Guid.NewGuid(),
                            i,
                            j,
                            1,
                            1,
                            area));
                }
            }

            return componentSettingses;
        }

        /// <summary>
        /// Splits 100 into shares rounded to one decimal and gives the rounding remainder to the
        /// last share, so the total stays exactly 100. For example, 6 parts give five of 16.7 and a
        /// last of 16.5. Math.Round rounds midpoints to even here, so 16 parts give fifteen of 6.2
        /// and a last of 7.0. partsNumber must be positive, because zero makes the decimal division
        /// throw.
        /// </summary>
        private static List<decimal> SplitToParts(int partsNumber)
        {
            List<decimal> parts = new List<decimal>();
            decimal part = Math.Round(new decimal(100) / partsNumber, 1);
            decimal lastPart = new decimal(100) - (part * (partsNumber - 1));

            for (int i = 0; i < partsNumber; i++)
            {
                decimal current = i == partsNumber - 1 ? lastPart : part;
                parts.Add(current);
            }

            return parts;
        }

        public IList<IComponentSettings> GenerateDoubleSideFor(
            decimal width,
            decimal marginTop,
            decimal marginLeft,
            int columnNumber,
            int rowNumber,
            int backColumnNumber,
            int backRowNumber)
        {
            return this.Generate(
                width,
                new Margin(marginTop, marginLeft),
                columnNumber,
                rowNumber,
                true,
                backColumnNumber,
                backRowNumber);
        }

        public IList<IComponentSettings> GenerateLadderFor(
            decimal width,
            decimal marginTop,
            decimal marginLeft,
            decimal[] columns,
            decimal[] rows)
        {
            // Null back lists are passed on because GenerateLadder reads them only when doubleSide
            // is true.
            return this.GenerateLadder(
                width,
                new Margin(marginTop, marginLeft), false, columns.ToList(), rows.ToList(), null, null);
        }

        public IList<IComponentSettings> GenerateDoubleSideLadderFor(
            decimal width,
            decimal marginTop,
            decimal marginLeft,
            decimal[] columns,
            decimal[] rows,
            decimal[] backColumns,
            decimal[] backRows)
        {
            // The arrays are passed as they are, since an array implements IList<decimal>.
            return this.GenerateLadder(
                width,
                new Margin(marginTop, marginLeft),
                true,
                columns,
                rows,
                backColumns,
                backRows);
        }

        /// <summary>
        /// Same layout as Generate, but the cell counts come from the lengths of the part lists,
        /// and the parts go to the factory exactly as the caller supplied them.
        /// </summary>
        private IList<IComponentSettings> GenerateLadder(
            decimal width,
            Margin margin,
            bool doubleSide,
            IList<decimal> cols,
            IList<decimal> rows,
            IList<decimal> backCols,
            IList<decimal> backRows)
        {
            // This helper takes the row count first, the reverse of CreateCellsSettings.
            var componentSettingses = this.CreateLadderCellsSettings(rows.Count, cols.Count, MarkerArea.Front);

            if (doubleSide)
            {
                componentSettingses.AddRange(this.CreateLadderCellsSettings(backRows.Count, backCols.Count, MarkerArea.Back));
                componentSettingses.Add(
                    this._markerSettingsFactory.CreateDoubleSideFrameSettingsFor(
                        width,
                        margin.MarginTop,
                        margin.MarginLeft,
                        backRows,
                        backCols,
                        rows,
                        cols));
            }
            else
            {
                // The column and row counts handed to the frame are the list lengths.
                componentSettingses.Add(
                    this._markerSettingsFactory.CreateFrameSettingsFor(
                        width,
                        margin.MarginTop,
                        margin.MarginLeft,
                        cols.Count,
                        rows.Count,
                        rows,
                        cols));
            }

            return componentSettingses;
        }

        /// <summary>
        /// Builds cells column by column, top to bottom, turning locked rows into disabled cells
        /// and all other rows into text boxes. The front locks the first and last row, and the back
        /// also locks the second row. For example, 5 rows on the back lock rows 0, 1 and 4.
        /// Duplicate lock indexes, as with 1 or 2 rows, are harmless because only Contains is used.
        /// </summary>
        private List<IComponentSettings> CreateLadderCellsSettings(int rowsCount, int colsCount, int area)
        {
            var componentSettingses = new List<IComponentSettings>();
            var lockedRows = area == MarkerArea.Back ? new[] { 0, 1, rowsCount - 1 } : new[] { 0, rowsCount - 1 };
            // Text boxes share a locus one past the highest locked row; with 5 rows that is 5 on
            // either side, while each disabled cell uses its own row index.
            var locus = lockedRows.Max() + 1;
            for (int col = 0; col < colsCount; col++)
            {
                for (int row = 0; row < rowsCount; row++)
                {       
                    if (lockedRows.Contains(row))
                    {
                        // The factory gets only an id here, so every layout field of the disabled
                        // cell is set below, centred both ways.
                        var disabledSettings = this._markerSettingsFactory.CreateDisabledSettingsFor(Guid.NewGuid());
                        disabledSettings.ColSpan = 1;
                        disabledSettings.RowSpan = 1;
                        disabledSettings.Row = row;
                        disabledSettings.Col = col;
                        disabledSettings.Area = area;
                        disabledSettings.Alignment = Alignment.Center;
                        disabledSettings.VAlignment = VAlignment.Center;
                        disabledSettings.Locus = row;
                        componentSettingses.Add(disabledSettings);
                    }
                    else
                    {
                        // Text boxes get row, column, spans and area through the factory call;
                        // only the locus is set afterwards.
                        var textSettings = this._markerSettingsFactory.CreateTextBoxSettingsFor(Guid.NewGuid(), row, col, 1, 1, area); 
                        textSettings.Locus = locus;
                        componentSettingses.Add(textSettings);
                    }
                }
            }

            return componentSettingses;
        }
    }
}
