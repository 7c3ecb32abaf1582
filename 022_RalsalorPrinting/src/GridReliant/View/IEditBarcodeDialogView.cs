using Ralsalor.Core.Interaction;

namespace Ralsalor.Printing.GridReliant.View
{
    /// <summary>
    /// Modal view for editing a barcode, holding its view model as an IModalDialogViewModel.
    /// </summary>
    public interface IEditBarcodeDialogView : IModalDialogView
    {
    }
}
