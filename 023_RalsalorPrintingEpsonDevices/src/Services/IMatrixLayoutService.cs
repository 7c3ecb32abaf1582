/*
 * Lays markers out on a matrix strip. It reports whether a MatrixLayouts value is supported and
 * computes a starting point as an x and y float pair from the strip dimension and a resolution. It
 * also lists the matrix positions for that dimension.
 */
using System.Collections.Generic;
using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EpsonDevices.Models;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    public interface IMatrixLayoutService
    {
        bool IsSupported(MatrixLayouts matrixLayout);

        (float pointX, float pointY) CalculateStartingPoint(IMatrixStripMediaDimension dimension, IResolution resolution);

        IEnumerable<IMatrixPosition> CalculateMatrixPositions(IMatrixStripMediaDimension dimension);
    }
}
