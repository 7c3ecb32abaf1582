/*
 * Orders grid positions column by column, each column through every row, and starts printing at
 * the sheet margins converted to dots.
 */
using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EngravingDevices.Model;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public class MatrixColumnLayoutService : IMatrixLayoutService
    {
        public bool IsSupported(MatrixLayouts matrixLayout) => matrixLayout == MatrixLayouts.FillColumn;

        public (float x, float y) CalculateStartingPoint(IPglMediaDimension dimension, IResolution resolution)
        {
            // Margins are divided by 10 and scaled by the dot density truncated to an integer: a
            // left margin of 50 at 12 dots per millimetre gives x = 60.
            return ((float)dimension.SheetLeftMargin / 10 * (int)resolution.DotsPerMillimeter,
                    (float)dimension.SheetTopMargin / 10 * (int)resolution.DotsPerMillimeter);
        }

        public IEnumerable<IMatrixPosition> CalculateMatrixPositions(IPglMediaDimension dimension)
        {
            return Enumerable.Range(0, dimension.Columns)
                             .SelectMany(c => Enumerable.Range(0, dimension.Rows).Select(r => new MatrixPosition(c, r)));
        }
    }
}
