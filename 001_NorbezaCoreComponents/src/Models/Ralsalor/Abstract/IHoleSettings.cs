/*
 * Ralsalor hole settings: a HoleShape, a double size, and CopySettingsTo onto another
 * IHoleSettings.
 */
using MarkOnline.Core.Enums;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IHoleSettings : IGridComponentSettings
    {
        HoleShape HoleShape { get; set; }
        double HoleSize { get; set; }
        void CopySettingsTo(IHoleSettings target);
    }
}
