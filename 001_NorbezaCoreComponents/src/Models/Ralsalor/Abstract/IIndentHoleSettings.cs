/*
 * Ralsalor hole settings with an indent type and a double width and height, plus a CopySettingsTo
 * overload taking this interface.
 */
using MarkOnline.Core.Enums;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IIndentHoleSettings : IHoleSettings
    {
        IndentType IndentType { get; set; }
        double IndentWidth { get; set; }
        double IndentHeight { get; set; }
        void CopySettingsTo(IIndentHoleSettings target);
    }
}
