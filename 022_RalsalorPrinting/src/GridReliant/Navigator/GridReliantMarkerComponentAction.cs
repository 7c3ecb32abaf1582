/*
 * Marker component action for grid-reliant printers: IsSupported gates it by printer id, and
 * PreRefresh hands a view model to one of the injected pre-refresh services.
 */
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public class GridReliantMarkerComponentAction : IMarkerComponentAction
    {
        private readonly IComponentPreRefreshService[] _componentPreRefreshServices;

        public GridReliantMarkerComponentAction(IComponentPreRefreshService[] componentPreRefreshServices)
        {
            _componentPreRefreshServices = componentPreRefreshServices;
        }

        public bool IsSupported(int printerId)
        {
            return PrintersCodes.IsGridReliantPrinter(printerId);
        }

        public void PreRefresh(IComponentViewModel viewModel)
        {
            // Array order decides which service runs: only the first whose IsSupported accepts the
            // view model is called, and if none does, nothing happens.
            _componentPreRefreshServices.FirstOrDefault(e => e.IsSupported(viewModel))?.PreRefresh(viewModel);
        }
    }
}
