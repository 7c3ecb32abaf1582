/*
 * Root of all cloud component settings: a locus and the read-only SettingsType discriminator.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudComponentSettings
    {
        int Locus { get; set; }
        SettingsType Type { get; }
    }
}
