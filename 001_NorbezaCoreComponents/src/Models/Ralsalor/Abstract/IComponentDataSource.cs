/*
 * Ralsalor data source: cloneable, with a minimal valid Version but no type discriminator.
 */
using System;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IComponentDataSource : ICloneable
    {
        Version MinimalValidVersion { get; }
    }
}
