using System.Windows;
using System.Windows.Controls;
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.View
{
    /// <summary>
    ///     Represents the graphical view for the Printing Dialog.
    /// </summary>
    public partial class PrintDialogView : UserControl, IPrintDialogView
    {
        #region Public Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="PrintDialogView" /> class.
        /// </summary>
        public PrintDialogView()
        {
            // Builds the XAML tree; HelpTip and PrintButton stay null until this runs.
            this.InitializeComponent();
        }

        #endregion //Public Constructors

        #region Public Properties

        /// <summary>
        ///     Gets or sets the <see cref="IPrintDialogViewModel" />.
        /// </summary>
        public IPrintDialogViewModel ViewModel
        {
            get
            {
                // Returns null when the DataContext is unset or holds an object that does not
                // implement IPrintDialogViewModel, so callers must check.
                return this.DataContext as IPrintDialogViewModel;
            }
            set
            {
                // The view model is stored as the DataContext, so XAML bindings inside this
                // control resolve against it.
                this.DataContext = value;
            }
        }

        #endregion //Public Properties
    } //Class
}
