/*
 * Top-level media change operations between source and target media. It checks support for a
 * printer id and whether the target needs an update, then builds a template, updates components or
 * undoes the change on a navigator view model.
 */
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Core.Services.MediaChangeServices
{
    public interface IMediaChangeService
    {
        bool IsSupported(int printerId, IMedia source, IMedia target);

        bool IsUpdateNeeded(IMedia target);

        string GenerateTemplate(IMedia source, IMedia target, INavigatorViewModelCore navigatorViewModelCore);

        void UpdateComponents(IMedia source, IMedia target, INavigatorViewModelCore navigatorViewModelCore);

        void Undo(IMedia source, IMedia target, INavigatorViewModelCore navigatorViewModelCore);
    }
}
