using System;
using Newtonsoft.Json;
using Ralsalor.Core.Models;

namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Base contract for all marker components; cloneable so designs can be copied.
    /// </summary>
    public interface IComponentSettings : ICloneable
    {
        /// <summary>
        /// Gets minimal version of Ralsalor with which deserialization of this component is possible
        /// </summary>
        [JsonIgnore]
        Version MinimalValidVersion { get; }

        /// <summary>
        /// Component view model type
        /// </summary>
        Type ViewModelType { get; }

        /// <summary>
        /// Preffered Z-order
        /// </summary>
        int Locus { get; set; }
    }
}
