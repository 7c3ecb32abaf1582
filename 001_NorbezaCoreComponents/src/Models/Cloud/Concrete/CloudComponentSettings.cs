/*
 * Root of the component settings hierarchy: each concrete subclass fixes its SettingsType, while
 * Locus is a plain settable integer.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public abstract class CloudComponentSettings : Abstract.ICloudComponentSettings
    {
        public abstract SettingsType Type { get; }
        public int Locus { get; set; }
    }
}
