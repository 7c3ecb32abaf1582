/*
 * Gives a component's padding on each side as a double, from its settings and the list of all grid
 * components. There is one method per side, and all four take the same arguments.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System.Collections.Generic;

namespace Ralsalor.Common.Services
{
    public interface ICellPaddingCalculator
    {
        double CalculatePaddingLeft(IGridComponentSettings settings, IList<IGridComponentSettings> components);
        double CalculatePaddingRight(IGridComponentSettings settings, IList<IGridComponentSettings> components);
        double CalculatePaddingTop(IGridComponentSettings settings, IList<IGridComponentSettings> components);
        double CalculatePaddingBottom(IGridComponentSettings settings, IList<IGridComponentSettings> components);
    }
}
