/*
 * Derives a new cell dimension for one component from an existing dimension and the full component
 * list.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using System.Collections.Generic;

namespace Ralsalor.Common.Services
{
    public interface ICellDimensionBuilder
    {
        ICellDimension CreateFor(ICellDimension cellDimension, IGridComponentSettings settings, IList<IGridComponentSettings> components);
    }
}
