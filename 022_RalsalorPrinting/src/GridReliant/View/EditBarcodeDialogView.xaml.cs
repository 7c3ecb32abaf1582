/*
 * View for the barcode editing dialog whose ViewModel property reads and writes its DataContext.
 */
using System.Windows.Controls;
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.GridReliant.ViewModel;

namespace Ralsalor.Printing.GridReliant.View
{
    /// <summary>
    /// Interaction logic for EditBarcodeDialogView.xaml
    /// </summary>
    public partial class EditBarcodeDialogView : UserControl, IEditBarcodeDialogView
    {
        public EditBarcodeDialogView()
        {
            InitializeComponent();
        }

        public IModalDialogViewModel ViewModel
        {
            get { return DataContext as IEditBarcodeDialogViewModel; }
            // A value that does not implement IEditBarcodeDialogViewModel is stored as null, and
            // the getter likewise returns null for any other DataContext.
            set { DataContext = value as IEditBarcodeDialogViewModel; }
        }
    }
}
