/*
 * Code-behind for the variable sequence dialog. ViewModel is a typed wrapper over DataContext, so
 * setting it gives the XAML bindings their source.
 */
namespace Ralsalor.Printing.MkSeriesDevices.View
{
    using Ralsalor.Printing.MkSeriesDevices.ViewModel;
    
    public partial class EditVariableSequenceDialogView : IEditVariableSequenceDialogView
    {
        public EditVariableSequenceDialogView()
        {
            InitializeComponent();
        }

        public IEditVariableSequenceViewModel ViewModel
        {
            get { return (IEditVariableSequenceViewModel)DataContext; }
            set { DataContext = value; }
        }
    }
}
