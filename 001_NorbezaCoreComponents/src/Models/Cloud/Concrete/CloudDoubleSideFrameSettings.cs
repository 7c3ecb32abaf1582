/*
 * Frame settings extended with separate back-side row and column lists; both lists start empty
 * rather than null, and the reported type becomes DoubleSideFrame.
 */
using System;
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudDoubleSideFrameSettings : CloudFrameSettings, Abstract.ICloudDoubleSideFrameSettings
    {
        public override SettingsType Type => SettingsType.DoubleSideFrame;
        public IList<decimal> BackRows { get; set; } = new List<decimal>();
        public IList<decimal> BackColumns { get; set; } = new List<decimal>();
    }
}
