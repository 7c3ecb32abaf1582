/*
 * Declares a contract that yields an outer frame offset from grid component settings, an integer
 * area and a resolution.
 */
using Ralsalor.Common.Models;
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Services
{
    public interface IOuterFrameOffsetCalculator
    {
        IOuterFrameOffset CalculateFor(IList<IGridComponentSettings> componentSettings, int area, IResolution resolution);
    }
}
