/*
 * Grid component settings with no fields of their own, identified only by SettingsType.Disabled.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudDisabledSettings : CloudGridComponentSettings, Abstract.ICloudDisabledSettings
    {
        public override SettingsType Type => SettingsType.Disabled;
    }
}
