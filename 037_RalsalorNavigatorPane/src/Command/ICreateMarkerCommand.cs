/*
 * Trackable command configured through settable properties: the navigator view model and the
 * template content text.
 */
using Ralsalor.Business.Command;
using Ralsalor.NavigatorPane.ViewModels;

namespace Ralsalor.NavigatorPane.Command
{
    public interface ICreateMarkerCommand : ITrackableCommand
    {
        INavigatorViewModel ViewModel { get; set; }

        string TemplateContent { get; set; }
    }
}
