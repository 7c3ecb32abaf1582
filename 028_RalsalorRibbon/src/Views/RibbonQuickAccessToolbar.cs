/*
 * Telerik quick access toolbar whose content InitializeComponent loads from markup.
 */
using Telerik.Windows.Controls;

namespace Ralsalor.Ribbon.Views
{
    public partial class RibbonQuickAccessToolbar : QuickAccessToolBar
    {
        public RibbonQuickAccessToolbar() : base()
        {
            this.InitializeComponent();
        }
    }
}
