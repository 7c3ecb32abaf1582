/*
 * View for the printer properties dialog that stores its view model as the DataContext; reading
 * ViewModel yields null when that DataContext isn't an IModalDialogViewModel.
 */
using Ralsalor.Core.Interaction;
using System.Windows.Controls;

namespace Ralsalor.Printing.EpsonDevices.View
{
    public partial class PrinterPropertiesDialog : UserControl, IPrinterPropertiesDialog
    {
        public PrinterPropertiesDialog()
        {
            InitializeComponent();
        }

        public IModalDialogViewModel ViewModel
        {
            get { return DataContext as IModalDialogViewModel; }
            set { DataContext = value; }
        }
    }
}
