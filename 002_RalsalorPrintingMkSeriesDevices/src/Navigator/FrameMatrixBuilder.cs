/*
 * Builds grids of frame-line styles for a marker table: vertical lines indexed by column boundary
 * then row, and horizontal lines indexed by row boundary then column, each with one more boundary
 * than cells. Every slot starts as Undefined. Cells are then visited from largest area (ColSpan
 * times RowSpan) to smallest, so a bigger cell's frame choice claims a shared line before a
 * neighbour's. Lines inside a spanned cell are forced to None.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using FrameLeft = Ralsalor.Core.MarkerComponents.FrameLeft;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator {
    public class FrameMatrixBuilder : IFrameMatrixBuilder {
        public FrameLine[][] CreateVerticalLinesMatrix(IList<IGridComponentSettings> cells, int rowsNumber, int columnsNumber) {
            FrameLine[][] result = new FrameLine[columnsNumber + 1][];
            for (int i = 0; i < columnsNumber + 1; i++) {
                result[i] = new FrameLine[rowsNumber].Select(x => FrameLine.Undefined).ToArray();
            }

            // OrderByDescending is stable, so cells of equal area keep their input order, and
            // ToList fixes that order before any writes.
            foreach (var cellSettings in cells.OrderByDescending(x => x.ColSpan*x.RowSpan).ToList()) {
                CreateVerticelLineForTextBox(result, cellSettings);
            }

            return result;
        }

        private static void CreateVerticelLineForTextBox(FrameLine[][] result, IGridComponentSettings cellSettings) {
            // Left and right lines are written only while still Undefined, so the first cell to
            // reach a shared boundary wins. Any frame value other than Solid becomes Dotted.
            if (result[cellSettings.Col][cellSettings.Row] == FrameLine.Undefined) {
                result[cellSettings.Col][cellSettings.Row] = cellSettings.FrameLeft == FrameLeft.Solid
                    ? FrameLine.Solid
                    : FrameLine.Dotted;
            }

            // Every inner boundary of a wider cell, across all its rows, is set to None
            // unconditionally, overriding earlier writes.
            if (cellSettings.ColSpan > 1) {
                for (int rowSpanIndex = 0;rowSpanIndex < cellSettings.RowSpan; rowSpanIndex++) {
                    for (int colSpanIndex = 1; colSpanIndex < cellSettings.ColSpan; colSpanIndex++) {
                        result[cellSettings.Col + colSpanIndex][cellSettings.Row + rowSpanIndex] = FrameLine.None;
                    }
                }                
            }

            // Example: two 1x1 cells in row 0 at columns 0 and 1. The first sets boundary 1 from
            // its FrameRight, so the second later finds that slot set, and its FrameLeft is
            // ignored.
            if (result[cellSettings.Col + 1][cellSettings.Row] == FrameLine.Undefined) {
                result[cellSettings.Col + 1][cellSettings.Row] = cellSettings.FrameRight == FrameRight.Solid
                    ? FrameLine.Solid
                    : FrameLine.Dotted;
            }            
        }

        public FrameLine[][] CreateHorizontalLinesMatrix(IList<IGridComponentSettings> cells, int rowsNumber, int columnsNumber) {
            FrameLine[][] result = new FrameLine[rowsNumber + 1][];
            for (int i = 0; i < rowsNumber + 1; i++) {
                result[i] = new FrameLine[columnsNumber].Select(x => FrameLine.Undefined).ToArray();
            }

            foreach (var cellSettings in cells.OrderByDescending(x => x.ColSpan * x.RowSpan).ToList()) {
                CreateHorizontalLineForTextBox(result, cellSettings);
            }

            return result;
        }

        private static void CreateHorizontalLineForTextBox(FrameLine[][] result, IGridComponentSettings cellSettings) {
            if (result[cellSettings.Row][cellSettings.Col] == FrameLine.Undefined) {
                result[cellSettings.Row][cellSettings.Col] = cellSettings.FrameTop == FrameTop.Solid
                    ? FrameLine.Solid
                    : FrameLine.Dotted;
            }

            if (cellSettings.RowSpan > 1)
            {
                // Here rowSpanIndex walks the cell's columns and colSpanIndex walks its inner row
                // boundaries from 1. A cell with RowSpan 3 and ColSpan 2 marks boundaries Row+1
                // and Row+2 as None in both of its columns.
                for (int rowSpanIndex = 0; rowSpanIndex < cellSettings.ColSpan; rowSpanIndex++) {
                    for (int colSpanIndex = 1; colSpanIndex < cellSettings.RowSpan; colSpanIndex++) {                        
                        result[cellSettings.Row + colSpanIndex][cellSettings.Col + rowSpanIndex] = FrameLine.None;
                    }
                }
            }

            if (result[cellSettings.Row+1][cellSettings.Col] == FrameLine.Undefined) {
                result[cellSettings.Row + 1][cellSettings.Col] = cellSettings.FrameBottom == FrameBottom.Solid
                    ? FrameLine.Solid
                    : FrameLine.Dotted;
            }            
        }
    }
}
