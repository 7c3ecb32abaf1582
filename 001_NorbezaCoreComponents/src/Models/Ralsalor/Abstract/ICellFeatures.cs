/*
 * Ralsalor cell borders, with one ICellSideFeatures for each side, and ICloneable for copying a
 * whole set.
 */
using System;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface ICellFeatures : ICloneable
    {
        ICellSideFeatures Left { get; set; }
        ICellSideFeatures Top { get; set; }
        ICellSideFeatures Right { get; set; }
        ICellSideFeatures Bottom { get; set; }
    }
}
