/*
 * A modal dialog view for editing a variable sequence, which exposes its view model as a settable
 * property.
 */
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.MkSeriesDevices.ViewModel;

namespace Ralsalor.Printing.MkSeriesDevices.View
{
    public interface IEditVariableSequenceDialogView : IModalDialogView
    {
        IEditVariableSequenceViewModel ViewModel { get; set; }
    }
}
