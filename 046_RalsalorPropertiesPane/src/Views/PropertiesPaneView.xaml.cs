/*
 * Shows the properties pane bound to its view model and reports to the docking host that it docks
 * on the right.
 */
using Telerik.Windows.Controls.Docking;
using Ralsalor.Core;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.PropertiesPane.Views
{
    public partial class PropertiesPaneView : IPaneModel
    {
        public PropertiesPaneView(IPropertiesPaneViewModel viewModel)
        {
            DataContext = viewModel;

            InitializeComponent();
        }

        public DockState Position => DockState.DockedRight;
    }
}
