using System.Windows.Controls.Primitives;

namespace Ralsalor.Core.Views
{
    /// <summary>
    /// Interaction logic for LoginPopup.xaml
    /// </summary>
    public partial class LoginPopup : Popup
    {
        /// <summary>
        /// Popup whose content comes from its markup.
        /// </summary>
        public LoginPopup()
        {
            InitializeComponent();
        }
    }
}
