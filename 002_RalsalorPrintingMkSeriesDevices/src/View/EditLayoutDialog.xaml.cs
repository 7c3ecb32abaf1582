/*
 * Code-behind for the layout edit dialog. ViewModel stores the core layout view model in
 * DataContext for the XAML bindings and casts it back when read.
 */
namespace Ralsalor.Printing.MkSeriesDevices.View
{
    using Ralsalor.Core.Views;
    using Ralsalor.Core.ViewModels;
    
    public partial class EditLayoutDialog : IEditLayoutDialogView
    {
        public EditLayoutDialog()
        {
            InitializeComponent();
        }

        public IEditLayoutDialogViewModel ViewModel
        {
            get { return (IEditLayoutDialogViewModel)DataContext; }
            set { DataContext = value; }
        }
    }
}
