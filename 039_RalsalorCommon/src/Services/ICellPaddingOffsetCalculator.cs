/*
 * Computes offsets for a component inside its cell: left from horizontal alignment, top from
 * vertical alignment, and a horizontal offset with no alignment argument. Each uses the
 * component's settings, all grid components and the resolution.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using System.Collections.Generic;

namespace Ralsalor.Common.Services
{
    public interface ICellPaddingOffsetCalculator
    {
        double CalculateLeftOffset(IGridComponentSettings settings, IList<IGridComponentSettings> components, IResolution resolution, Alignment alignment);
        double CalculateTopOffset(IGridComponentSettings settings, IList<IGridComponentSettings> components, IResolution resolution, VAlignment vAlignment);
        double CalculateHorizontalOffset(IGridComponentSettings settings, IList<IGridComponentSettings> components, IResolution resolution);
    }
}
