using System.Windows.Controls;

namespace Ralsalor.Core.Interaction
{
    /// <summary>
    ///     Interaction logic for ModalDialogView.xaml
    /// </summary>
    public partial class ModalDialogView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; the hosted content is whatever object the view model exposes as
        /// View.
        /// </summary>
        public ModalDialogView()
        {
            this.InitializeComponent();
        }
    }
}
