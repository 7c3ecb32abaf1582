/*
 * Trackable command whose parameters are a navigator view model and the rendering option to apply
 * to it.
 */
using Ralsalor.Business.Command;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Command
{
    public interface IChangeRenderingOptionCommand : ITrackableCommand
    {
        void ApplyParameters(INavigatorViewModelCore navigatorViewModelCore,
            RenderingOption renderingOption);
    }
}
