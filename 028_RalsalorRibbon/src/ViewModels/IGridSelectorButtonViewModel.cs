/*
 * Grid selector button holding a CreateMarkerGridArg, a highlight flag and a command typed on that
 * same argument.
 */
using Ralsalor.Business.Service;
using Ralsalor.Core;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface IGridSelectorButtonViewModel
    {
        CreateMarkerGridArg Parameter { get; }
        bool IsHighlighted { get; set; }

        StructDelegateCommand<CreateMarkerGridArg> CreateMarkerWithGridCommand { get; }
    }
}
