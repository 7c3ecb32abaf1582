/*
 * Ralsalor cell side: line type with nullable thickness and padding, plus CopySettingsTo onto
 * another side's features.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface ICellSideFeatures
    {
        FrameLineType Type { get; set; }
        decimal? Thickness { get; set; }
        decimal? Padding { get; set; }
        void CopySettingsTo(ICellSideFeatures target);
    }
}
