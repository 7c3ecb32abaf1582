/*
 * Exposes commands that remove a marker, create a marker, create one from a grid argument, or
 * create a marker or move focus.
 */
using Ralsalor.Core;
using Prism.Commands;

namespace Ralsalor.Business.Service
{
    public interface IAddRemoveMarkerService
    {
        DelegateCommand RemoveMarkerCommand { get; }
        DelegateCommand CreateMarkerCommand { get; }
        StructDelegateCommand<CreateMarkerGridArg> CreateMarkerWithGridCommand { get; }
        DelegateCommand CreateMarkerOrMoveFocusCommand { get; }
    }
}
