/*
 * Layout for column filling, selected when MatrixLayout is FillColumn. It yields matrix positions
 * column by column, from the last column back to the first, rows top to bottom within each column
 * and sectors from last to first within each row. It also gives the pixel origin that RenderPage
 * translates to before adding per-position offsets. MarkersMatrixToPrintComposer pads its list to
 * match this order.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EpsonDevices.Models;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    public class MatrixColumnLayoutService : IMatrixLayoutService
    {
        public bool IsSupported(MatrixLayouts matrixLayout)
        {
            return matrixLayout == MatrixLayouts.FillColumn;
        }

        public (float pointX, float pointY) CalculateStartingPoint(IMatrixStripMediaDimension dimension,
            Ralsalor.Common.Models.IResolution resolution)
        {

            decimal singleFieldheight = ((dimension.MediaHeight / 10m - dimension.RowHeight) / 2);
            var dotsPerMillimeter = (int)resolution.DotsPerMillimeter;

            float singleFieldWidth = (float)dimension.ColumnWidth * dotsPerMillimeter;
            float mediaWidthTimesSectors = (dimension.MediaWidth / 10f) * dotsPerMillimeter;
            float matrixLeftMarginInDots = dimension.MatrixLeftMargin / 10f * dotsPerMillimeter;
            float matrixTopMarginInDots = dimension.MatrixTopMargin / 10f * dotsPerMillimeter;

            // Base offsets add Sector * media width, so the last sector (RowSectorsCount - 1)
            // lands at margin + field width - media width, and its right edge meets the column's
            // right edge. Example: margin 50, field 300, media 100 and 3 sectors give 50 + 300 -
            // 300 = 50.
            float startingPointX = matrixLeftMarginInDots + (singleFieldWidth - (mediaWidthTimesSectors * dimension.RowSectorsCount));
            // Raising the origin by the strip's half overhang centres each taller media strip over
            // its row rectangle.
            float startingPointY = matrixTopMarginInDots - (float)singleFieldheight * dotsPerMillimeter;

            return (startingPointX, startingPointY);
        }

        public IEnumerable<IMatrixPosition> CalculateMatrixPositions(IMatrixStripMediaDimension dimension)
        {
            // With 2 columns, 2 rows and 2 sectors the order begins (1,0,1), (1,0,0), (1,1,1),
            // (1,1,0), (0,0,1).
            return from column in Enumerable.Range(0, dimension.Columns).Reverse()
                   from row in Enumerable.Range(0, dimension.Rows)
                   from sector in Enumerable.Range(0, dimension.RowSectorsCount).Reverse()
                   select new MatrixPosition(column, row, sector);
        }
    }
}
