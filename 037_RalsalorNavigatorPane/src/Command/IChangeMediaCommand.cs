/*
 * Trackable command set up with a navigator view model, a media id and an orientation-change flag.
 */
using Ralsalor.Business.Command;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Command
{
    public interface IChangeMediaCommand : ITrackableCommand
    {
        void ApplyParameters(INavigatorViewModelCore navigatorViewModelCore, int mediaId, bool supportsMarkerOrientationChange);
    }
}
