/*
 * Marker-creating command that can also be filled from a markers clipboard, together with a
 * document template string.
 */
using Ralsalor.Business.Command;
using Ralsalor.NavigatorPane.Service;
using Ralsalor.NavigatorPane.ViewModels;

namespace Ralsalor.NavigatorPane.Command
{
    public interface IPasteCommand : ICreateMarkerCommand
    {
        void SetFromClipboard(IMarkersClipboard data, string documentTemplate);
    }
}
