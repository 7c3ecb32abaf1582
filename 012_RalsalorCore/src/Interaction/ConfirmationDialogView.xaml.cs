/*
 * Code-behind for the confirmation dialog's user control; it only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Ralsalor.Core.Interaction
{
    /// <summary>
    ///     Interaction logic for ConfirmationDialogView.xaml
    /// </summary>
    public partial class ConfirmationDialogView : UserControl
    {
        public ConfirmationDialogView()
        {
            this.InitializeComponent();
        }
    }
}
