/*
 * Cloud frame settings: frame type, margin mode, cut option, width, height, left, alignment, top
 * and left margins in millimetres, and grid rows and columns. RowsNumber and ColumnsNumber are
 * settable counts kept apart from the get-only Rows and Columns lists, and nothing here ties a
 * count to its list's length. Unlike IFrameSettings, this interface has a Height.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudFrameSettings : ICloudComponentSettings
    {
        FrameType FrameType { get; set; }
        MarginMode MarginMode { get; set; }
        CutOption CutOption { get; set; }
        decimal Width { get; set; }
        decimal Height { get; set; }
        int Left { get; set; }
        Alignment Alignment { get; set; }
        int RowsNumber { get; set; }
        IList<decimal> Rows { get; }
        int ColumnsNumber { get; set; }
        IList<decimal> Columns { get; }
        decimal MarginTopInMm { get; set; }
        decimal MarginLeftInMm { get; set; }
    }
}
