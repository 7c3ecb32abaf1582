/*
 * Ralsalor frame settings: frame type, margin mode, cut option, width, left, alignment, row and
 * column counts with their size lists, and top and left margins in millimetres. Unlike
 * ICloudFrameSettings, it has no Height. Rows and Columns have no setter, so copying into a target
 * means filling its lists rather than assigning new ones.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IFrameSettings : IComponentSettings
    {
        FrameType FrameType { get; set; }
        MarginMode MarginMode { get; set; }
        CutOption CutOption { get; set; }
        decimal Width { get; set; }
        int Left { get; set; }
        Alignment Alignment { get; set; }
        int RowsNumber { get; set; }
        IList<decimal> Rows { get; }
        int ColumnsNumber { get; set; }
        IList<decimal> Columns { get; }
        decimal MarginTopInMm { get; set; }
        decimal MarginLeftInMm { get; set; }
        void CopySettingsTo(IFrameSettings target);
    }
}
