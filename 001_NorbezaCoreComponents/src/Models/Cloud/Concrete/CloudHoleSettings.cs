/*
 * Hole component settings with a shape and a size. Type is fully qualified because only the
 * MarkOnline enums are imported here.
 */
using MarkOnline.Core.Enums;
using System;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudHoleSettings : CloudGridComponentSettings, Abstract.ICloudHoleSettings
    {        
        public HoleShape HoleShape { get; set; }
        public double HoleSize { get; set; }
        public override Norbeza.Core.Components.Enums.SettingsType Type => Norbeza.Core.Components.Enums.SettingsType.Hole;

    }
}
