using Ralsalor.Core.Interaction;
using Ralsalor.Printing.MkSeriesDevices.ViewModel;

namespace Ralsalor.Printing.MkSeriesDevices.View
{
    /// <summary>
    /// Modal view for editing a barcode, bound to its view model.
    /// </summary>
    public interface IEditBarcodeDialogView : IModalDialogView
    {
        IEditBarcodeDialogViewModel ViewModel { get; set; }
    }
}
