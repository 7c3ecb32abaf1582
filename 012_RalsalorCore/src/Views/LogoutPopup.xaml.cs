using System.Windows.Controls.Primitives;

namespace Ralsalor.Core.Views
{
    /// <summary>
    /// Interaction logic for LogoutPopup.xaml
    /// </summary>
    public partial class LogoutPopup : Popup
    {
        /// <summary>
        /// Popup whose content comes from its markup.
        /// </summary>
        public LogoutPopup()
        {
            InitializeComponent();
        }
    }
}
