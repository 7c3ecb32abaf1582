/*
 * Contract for the editor dialog: a modal dialog view exposing a settable editor view model.
 */
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.GridReliant.ViewModel;

namespace Ralsalor.Printing.GridReliant.View
{
    public interface IEditVariableSequenceDialogView : IModalDialogView
    {
        IEditVariableSequenceViewModel ViewModel { get; set; }
    }
}
