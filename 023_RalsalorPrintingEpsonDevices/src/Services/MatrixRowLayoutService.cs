/*
 * Layout for row filling, selected when MatrixLayout is FillRow. It yields matrix positions row by
 * row, from top to bottom, and within each row goes from the last column to the first with sectors
 * from last to first. Its starting point is computed exactly as in the column layout.
 * MarkersMatrixToPrintComposer relies on this row-major order when it inserts one block of Columns
 * * RowSectorsCount empty markers for each skipped row.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EpsonDevices.Models;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    public class MatrixRowLayoutService : IMatrixLayoutService
    {
        public bool IsSupported(MatrixLayouts matrixLayout)
        {
            return matrixLayout == MatrixLayouts.FillRow;
        }

        public (float pointX, float pointY) CalculateStartingPoint(IMatrixStripMediaDimension dimension,
            IResolution resolution)
        {

            decimal singleFieldheight = ((dimension.MediaHeight / 10m - dimension.RowHeight) / 2);
            var dotsPerMillimeter = (int)resolution.DotsPerMillimeter;

            float singleFieldWidth = (float)dimension.ColumnWidth * dotsPerMillimeter;
            float mediaWidthTimesSectors = (dimension.MediaWidth / 10f) * dotsPerMillimeter;
            float matrixLeftMarginInDots = dimension.MatrixLeftMargin / 10f * dotsPerMillimeter;
            float matrixTopMarginInDots = dimension.MatrixTopMargin / 10f * dotsPerMillimeter;

            // The same formula as the column layout: the last sector is right-aligned to the
            // field's right edge, and the origin is raised by half the strip's extra height. The
            // cast above truncates dots per millimetre to a whole number.
            float startingPointX = matrixLeftMarginInDots + (singleFieldWidth - (mediaWidthTimesSectors * dimension.RowSectorsCount));
            float startingPointY = matrixTopMarginInDots - (float)singleFieldheight * dotsPerMillimeter;

            return (startingPointX, startingPointY);
        }

        public IEnumerable<IMatrixPosition> CalculateMatrixPositions(IMatrixStripMediaDimension dimension)
        {
            // With 2 rows, 2 columns and 2 sectors the order begins (1,0,1), (1,0,0), (0,0,1),
            // (0,0,0), then row 1.
            return from row in Enumerable.Range(0, dimension.Rows)
                   from column in Enumerable.Range(0, dimension.Columns).Reverse()
                   from sector in Enumerable.Range(0, dimension.RowSectorsCount).Reverse()
                   select new MatrixPosition(column, row, sector);

        }
    }
}
