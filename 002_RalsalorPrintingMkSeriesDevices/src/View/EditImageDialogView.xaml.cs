/*
 * Code-behind for the image edit dialog. ViewModel is a typed view over DataContext, so assigning
 * it sets what the XAML bindings read from.
 */
namespace Ralsalor.Printing.MkSeriesDevices.View
{
    using Ralsalor.Printing.MkSeriesDevices.ViewModel;
    
    public partial class EditImageDialogView : IEditImageDialogView
    {
        public EditImageDialogView()
        {
            InitializeComponent();
        }

        public IEditImageDialogViewModel ViewModel
        {
            get { return (IEditImageDialogViewModel)DataContext; }
            set { DataContext = value; }
        }
    }
}
