/*
 * Code-behind for the barcode edit dialog. ViewModel wraps DataContext, so assigning it feeds the
 * XAML bindings, and reading it casts back to the interface.
 */
namespace Ralsalor.Printing.MkSeriesDevices.View
{
    using Ralsalor.Printing.MkSeriesDevices.ViewModel;

    public partial class EditBarcodeDialogView : IEditBarcodeDialogView
    {
        public EditBarcodeDialogView()
        {
            InitializeComponent();
        }

        public IEditBarcodeDialogViewModel ViewModel
        {
            get { return (IEditBarcodeDialogViewModel)DataContext; }
            set { DataContext = value; }
        }
    }
}
