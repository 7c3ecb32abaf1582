/*
 * Abstract base for component data sources that leaves cloning and the minimal supported version
 * to each concrete source.
 */
using System;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public abstract class ComponentDataSource : IComponentDataSource
    {
        public abstract object Clone();
        public abstract Version MinimalValidVersion { get; }
    }
}
