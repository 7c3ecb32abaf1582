/*
 * Builds the initial component settings list for a new marker: one 1x1 cell per grid position on
 * the front, optionally the back as well, and then a single frame settings entry as the last
 * element. The even-grid entry points split 100 into equal percentage parts for rows and columns.
 * The ladder entry points take explicit sizes and disable the edge rows. Every public method wraps
 * the margins in a Margin and delegates to a private builder that gets each object from the
 * factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator {
    public class MarkerComponentSettingsGenerator : IMarkerComponentSettingsGenerator {

        private readonly IMarkerSettingsFactory _markerSettingsFactory;

        public MarkerComponentSettingsGenerator(IMarkerSettingsFactory markerSettingsFactory) {
            _markerSettingsFactory = markerSettingsFactory;
        }

        public IList<IComponentSettings> GenerateFor(decimal width, decimal marginTop, decimal marginLeft, int colNumber, int rowNumber) {
            // Single-sided, so the back counts are passed as zero and are not read because
            // doubleSide is false.
            var result = Generate(width, new Margin(marginTop, marginLeft), colNumber, rowNumber, false, 0, 0);
            
            return result;
        }

        private IList<IComponentSettings> Generate(decimal width, Margin margin, int colNumber, int rowNumber, bool doubleSide, int backColumnNumber, int backRowNumber) {
            // Sizes are percentages of the whole. SplitToParts throws DivideByZeroException for
            // zero parts, since decimal division by zero throws.
            List<decimal> rows = SplitToParts(rowNumber);
            List<decimal> cols = SplitToParts(colNumber);

            List<IComponentSettings> result = CreateCellsSettings(colNumber, rowNumber, MarkerArea.Front);
            if (doubleSide) {
                List<decimal> backRows = SplitToParts(backRowNumber);
                List<decimal> backCols = SplitToParts(backColumnNumber);
                // Back cells follow all front cells. The double-side frame call takes the back
                // sizes before the front ones.
                result.AddRange(CreateCellsSettings(backColumnNumber, backRowNumber, MarkerArea.Back));
                result.Add(_markerSettingsFactory.CreateDoubleSideFrameSettingsFor(width, margin.MarginTop,
                    margin.MarginLeft, backRows, backCols, rows, cols));
            } else {
                result.Add(_markerSettingsFactory.CreateFrameSettingsFor(width, margin.MarginTop, margin.MarginLeft,
                    colNumber, rowNumber, rows, cols));
            }

            return result;
        }

        private List<IComponentSettings> CreateCellsSettings(int colNumber, int rowNumber, int area) {
            List<IComponentSettings> cells = new List<IComponentSettings>();

            // Row-major order: with 2 columns and 2 rows the cells come out as (0,0), (0,1),
            // (1,0), (1,1), each with a new Guid.
            for (int rowIndex = 0; rowIndex < rowNumber; rowIndex++) {
                for (int colIndex = 0; colIndex < colNumber; colIndex++) {
                    cells.Add(_markerSettingsFactory.CreateTextBoxSettingsFor(Guid.NewGuid(), rowIndex, colIndex, 1, 1,
                        area));
                }
            }
            return cells;
        }

        private static List<decimal> SplitToParts(int partsNumber) {
            List<decimal> result = new List<decimal>();
            // Example: 16 parts gives 6.25, which rounds to 6.2 because Math.Round defaults to
            // round-half-to-even. The last part takes 100 - 6.2*15 = 7.0, so the parts add to
            // exactly 100. Three parts give 33.3, 33.3 and 33.4.
            decimal splitOnPart = Math.Round(100m/partsNumber, 1);
            decimal partLastSize = 100m - splitOnPart*(partsNumber - 1);
            for (int i = 0; i < partsNumber; i++) {
                decimal partsSize = i == partsNumber - 1 ? partLastSize : splitOnPart;
                result.Add(partsSize);                
            }
            return result;
        }

        public IList<IComponentSettings> GenerateDoubleSideFor(decimal width, decimal marginTop, decimal marginLeft, int columnNumber, int rowNumber, int backColumnNumber, int backRowNumber) {
            var result = Generate(width, new Margin(marginTop, marginLeft), columnNumber, rowNumber, true, backColumnNumber, backRowNumber);

            return result;
        }

        public IList<IComponentSettings> GenerateLadderFor(decimal width, decimal marginTop, decimal marginLeft, decimal[] columns, decimal[] rows) {            
            // Ladder sizes are used as given, with no splitting, and the cell counts come from the
            // array lengths.
            var result = GenerateLadder(width, new Margin(marginTop, marginLeft), false, columns.ToList(), rows.ToList(), null, null);

            return result;
        }

        public IList<IComponentSettings> GenerateDoubleSideLadderFor(decimal width, decimal marginTop, decimal marginLeft, decimal[] columns, decimal[] rows, decimal[] backColumns, decimal[] backRows) {
            var result = GenerateLadder(width, new Margin(marginTop, marginLeft), true, columns, rows, backColumns, backRows);

            return result;
        }

        private IList<IComponentSettings> GenerateLadder(decimal width, Margin margin, bool doubleSide, IList<decimal> cols, IList<decimal> rows, IList<decimal> backCols, IList<decimal> backRows) {
            List<IComponentSettings> result = CreateLadderCellsSettings(rows.Count, cols.Count, MarkerArea.Front);
            if (doubleSide) {
                result.AddRange(CreateLadderCellsSettings(backRows.Count, backCols.Count, MarkerArea.Back));
                result.Add(_markerSettingsFactory.CreateDoubleSideFrameSettingsFor(width, margin.MarginTop, margin.MarginLeft, backRows, backCols, rows, cols));                
            } else {
                result.Add(_markerSettingsFactory.CreateFrameSettingsFor(width, margin.MarginTop, margin.MarginLeft, cols.Count, rows.Count, rows, cols));
            }
            return result;
        }

        private List<IComponentSettings> CreateLadderCellsSettings(int rowsCount, int colsCount, int area) {
            List<IComponentSettings> cells = new List<IComponentSettings>();
            // Front ladders disable the first and last rows, backs the first two and the last.
            // Example with 5 front rows: rows 0 and 4 become disabled cells whose Locus equals
            // their row. Rows 1 to 3 become text boxes with Locus 5, one more than the highest
            // skipped index. With a single row, every cell is disabled.
            int[] skipRowsIndex = area == MarkerArea.Back ? new [] {0,1,rowsCount - 1} : new[] { 0, rowsCount - 1};            
            int maxLocus = skipRowsIndex.Max() + 1;
            // Cells are built column by column here, unlike the row-major order of
            // CreateCellsSettings.
            for (int colIndex = 0; colIndex < colsCount; colIndex++) {
                for (int rowIndex = 0; rowIndex < rowsCount; rowIndex++) {
                    if (skipRowsIndex.Contains(rowIndex)) {
                        var disabledCell = _markerSettingsFactory.CreateDisabledSettingsFor(Guid.NewGuid());
                        // The factory call takes only an id, so position, span, area, alignment
                        // and locus are set on the returned object here.
                        disabledCell.ColSpan = 1;
                        disabledCell.RowSpan = 1;
                        disabledCell.Row = rowIndex;
                        disabledCell.Col = colIndex;
                        disabledCell.Area = area;
                        disabledCell.Alignment = Alignment.Center;
                        disabledCell.VAlignment = VAlignment.Top;
                        disabledCell.Locus = rowIndex;
                        cells.Add(disabledCell);
                    } else {
                        var textBox = _markerSettingsFactory.CreateTextBoxSettingsFor(Guid.NewGuid(), rowIndex, colIndex, 1,
                            1,
                            area);
                        textBox.Locus = maxLocus;
                        cells.Add(textBox);
                    }
                }
            }
            return cells;
        }
    }
}
