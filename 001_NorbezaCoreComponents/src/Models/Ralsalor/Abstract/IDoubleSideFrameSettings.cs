/*
 * Ralsalor frame settings with BackRows and BackColumns. These are get-only, so they cannot be
 * replaced through this interface, only changed in place.
 */
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IDoubleSideFrameSettings : IFrameSettings
    {
        IList<decimal> BackRows { get; }
        IList<decimal> BackColumns { get; }
        void CopySettingsTo(IDoubleSideFrameSettings target);
    }
}
