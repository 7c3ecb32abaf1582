/*
 * Code-behind for the printers pane view: it binds the view to the injected view model and docks
 * it on the right side.
 */
using Telerik.Windows.Controls.Docking;
using Ralsalor.Core;
using Ralsalor.PrintersPane.ViewModels;

namespace Ralsalor.PrintersPane.Views
{
    public partial class PrintersPaneView : IPaneModel
    {
        public PrintersPaneView(IPrintersPaneViewModel viewModel)
        {
            DataContext = viewModel;

            InitializeComponent();
        }

        public DockState Position => DockState.DockedRight;
    }
}
