/*
 * Code-behind for a popup whose content is defined in markup.
 */
using System.Windows.Controls.Primitives;

namespace Ralsalor.Ribbon.Views
{
    public partial class ColumnFilterPopup : Popup
    {
        public ColumnFilterPopup()
        {
            this.InitializeComponent();
        }
    }
}
