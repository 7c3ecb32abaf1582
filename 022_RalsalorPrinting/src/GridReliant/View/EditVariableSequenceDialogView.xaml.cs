/*
 * Code-behind for the sequence editor dialog, in which ViewModel is simply the control's
 * DataContext typed as the editor view model.
 */
using Ralsalor.Core.Extensions;
using System.Windows.Controls;
using Ralsalor.Printing.GridReliant.ViewModel;

namespace Ralsalor.Printing.GridReliant.View
{
    /// <summary>
    /// Interaction logic for EditVariableSequenceDialogView.xaml
    /// </summary>
    public partial class EditVariableSequenceDialogView : UserControl, IEditVariableSequenceDialogView
    {
        public EditVariableSequenceDialogView()
        {
            InitializeComponent();
        }

        public IEditVariableSequenceViewModel ViewModel
        {
            get
            {
                // The explicit cast throws if DataContext holds a non-null object of another type,
                // and returns null when DataContext is null.
                return (IEditVariableSequenceViewModel)this.DataContext;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
