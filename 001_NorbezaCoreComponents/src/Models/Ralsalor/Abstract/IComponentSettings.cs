/*
 * Base of Ralsalor component settings: cloneable, with a locus and a minimal valid Version, but no
 * SettingsType.
 */
using System;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IComponentSettings : ICloneable
    {
        Version MinimalValidVersion { get; }
        int Locus { get; set; }
    }
}
