/*
 * Places a matrix on media. IsSupported tells which MatrixLayouts value an implementation serves.
 * The other two methods give the starting point and the positions.
 */
using System.Collections.Generic;

using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EngravingDevices.Model;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public interface IMatrixLayoutService
    {
        bool IsSupported(MatrixLayouts matrixLayout);

        (float x, float y) CalculateStartingPoint(IPglMediaDimension dimension, IResolution resolution);

        IEnumerable<IMatrixPosition> CalculateMatrixPositions(IPglMediaDimension dimension);
    }
}
