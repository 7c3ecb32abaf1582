/*
 * Trackable command whose parameters are a navigator view model and the marker orientation to
 * apply to it.
 */
using Ralsalor.Business.Command;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Command
{
    public interface IChangeMarkerOrientationCommand : ITrackableCommand
    {
        void ApplyParameters(INavigatorViewModelCore navigatorViewModelCore,
            MarkerOrientation orientation);
    }
}
