/*
 * Orders grid positions row by row, each row across every column, with the same margin-based start
 * point as the column layout.
 */
using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EngravingDevices.Model;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public class MatrixRowLayoutService : IMatrixLayoutService
    {
        public bool IsSupported(MatrixLayouts matrixLayout) => matrixLayout == MatrixLayouts.FillRow;

        public (float x, float y) CalculateStartingPoint(IPglMediaDimension dimension, IResolution resolution)
        {
            return ((float)dimension.SheetLeftMargin / 10 * (int)resolution.DotsPerMillimeter,
                    (float)dimension.SheetTopMargin / 10 * (int)resolution.DotsPerMillimeter);
        }

        public IEnumerable<IMatrixPosition> CalculateMatrixPositions(IPglMediaDimension dimension)
        {
            // The column index is passed first, as in the column layout; a 2x2 grid yields (0,0),
            // (1,0), (0,1), (1,1).
            return Enumerable.Range(0, dimension.Rows)
                             .SelectMany(c => Enumerable.Range(0, dimension.Columns).Select(r => new MatrixPosition(r, c)));
        }
    }
}
