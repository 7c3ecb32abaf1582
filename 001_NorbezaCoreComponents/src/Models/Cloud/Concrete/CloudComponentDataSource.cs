/*
 * Abstract base for a component's data source; each subclass reports its DataSourceType and the
 * minimal valid Version that its content requires.
 */
using Newtonsoft.Json;
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public abstract class CloudComponentDataSource : Abstract.ICloudComponentDataSource
    {
        public abstract DataSourceType Type { get; }

        public abstract Version MinimalValidVersion { get; }
    }
}
