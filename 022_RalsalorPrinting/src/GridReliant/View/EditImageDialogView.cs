using System.Windows.Controls;
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.GridReliant.ViewModel;

namespace Ralsalor.Printing.GridReliant.View
{
    /// <summary>
    /// Represents the view for edit image dialog.
    /// </summary>
    public partial class EditImageDialogView : UserControl, IEditImageDialogView
    {
        #region properties
        /// <inheritdoc cref="IEditImageDialogView.ViewModel"/>
        public IModalDialogViewModel ViewModel
        {
            // Returns null whenever DataContext is not an IEditImageDialogViewModel.
            get => this.DataContext as IEditImageDialogViewModel;
            // A value that is not an IEditImageDialogViewModel stores null in DataContext instead
            // of that value.
            set => this.DataContext = value as IEditImageDialogViewModel;
        }
        #endregion

        #region creation and destruction
        /// <summary>
        /// Initializes a new instance of the EditImageDialogView class.
        /// </summary>
        public EditImageDialogView()
        {
            this.InitializeComponent();
        }
        #endregion
    }
}
