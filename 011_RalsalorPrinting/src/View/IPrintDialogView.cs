/*
 * Modal dialog view contract for printing, with a settable print view model.
 */
namespace Ralsalor.Printing.View
{
    using Ralsalor.Core.Interaction;
    using Ralsalor.Printing.ViewModel;

    public interface IPrintDialogView: IModalDialogView
    {
        IPrintDialogViewModel ViewModel { get; set; }
    }
}
