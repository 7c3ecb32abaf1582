/*
 * Cell data type for variable text that holds a settable marker controller and marker view model,
 * plus an add-to-sequence command.
 */
using Ralsalor.Core.Controller;
using Prism.Commands;
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Core.ViewModels
{
    public interface IVariableTextCellDataTypeViewModel : ICellDataTypeViewModel
    {
        IMarkerController EditMarkerController { get; set; }
        IMarkerViewModel MarkerViewModel { get; set; }
        DelegateCommand AddToSequenceCommand { get; }
    }    
}
