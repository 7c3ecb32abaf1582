using Ralsalor.Printing.GridReliant.ViewModel;
using System.Windows.Controls;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
namespace Ralsalor.Printing.GridReliant.View
{ 
    /// <summary>
    /// Interaction logic for EditLayoutDialog.xaml
    /// </summary>
    public partial class EditLayoutDialog : UserControl, IEditLayoutDialogView
    { 

        /// <inheritdoc cref="IEditLayoutDialogView.ViewModel" />
        public IModalDialogViewModel ViewModel
        {
            // Returns null when DataContext holds any other type.
            get => this.DataContext as IEditLayoutDialogViewModel;
            // Any value that is not an IEditLayoutDialogViewModel sets DataContext to null, which
            // clears the view's bindings.
            set => this.DataContext = value as IEditLayoutDialogViewModel;
        }

        #region creation and destruction
        /// <summary>
        /// Initializes a new instance of the EditLayoutDialog class.
        /// </summary>
        public EditLayoutDialog()
        {
            this.InitializeComponent();
        }
        #endregion
    }
}
