/*
 * Hole settings extended with an indent type, width and height. Type is overridden again, so an
 * indent hole reports IndentHole instead of Hole.
 */
using MarkOnline.Core.Enums;
using Norbeza.Core.Components.Enums;
using System;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudIndentHoleSettings : CloudHoleSettings, Abstract.ICloudIndentHoleSettings
    {
        public IndentType IndentType { get; set; }
        public double IndentWidth { get; set; }
        public double IndentHeight { get; set; }
        public override Norbeza.Core.Components.Enums.SettingsType Type => Norbeza.Core.Components.Enums.SettingsType.IndentHole;
    }
}
