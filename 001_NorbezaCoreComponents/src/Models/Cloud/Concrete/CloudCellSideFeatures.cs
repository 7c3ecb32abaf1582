/*
 * Describes one side of a cell: its frame line type, plus thickness and padding, which are
 * nullable and may be left unset.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudCellSideFeatures : Abstract.ICloudCellSideFeatures
    {
        public FrameLineType Type { get; set; }
        public decimal? Thickness { get; set; }
        public decimal? Padding { get; set; }
    }
}
