/*
 * Trackable command set up through Initialize with the navigator view model, a grid component view
 * model, and the inversion settings for indicator, occurrence and marker.
 */
using Ralsalor.Business.Command;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.NavigatorPane.Command.Args;
using Ralsalor.NavigatorPane.ViewModels;

namespace Ralsalor.NavigatorPane.Command
{
    public interface IInverseMarkerCommand : ITrackableCommand
    {
        void Initialize(INavigatorViewModel navigatorViewModel,
            IGridComponentViewModel gridComponentViewModel,
            InverseMarkerContentEventArgs inverseMarkerContentEventArgs);
    }
}
