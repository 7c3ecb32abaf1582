/*
 * A refresh action for the two printer codes it accepts. It passes each view model to the first
 * injected pre-refresh service that reports support for it, and does nothing if none does. When
 * several services match, the order of the injected array decides which one runs.
 */
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Printing.MkSeriesDevices.Navigator.ComponentPreRefreshServices;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public class MkTextBoxRefreshAction : IMarkerComponentAction
    {
        private readonly IComponentPreRefreshService[] _componentPreRefreshServices;

        public MkTextBoxRefreshAction(IComponentPreRefreshService[] componentPreRefreshServices)
        {
            _componentPreRefreshServices = componentPreRefreshServices;
        }


        public bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.Mk10 || printerId == PrintersCodes.Mk10Dh;
        }

        public void PreRefresh(IComponentViewModel viewModel)
        {
            this._componentPreRefreshServices.FirstOrDefault(x => x.IsSupported(viewModel))?.PreRefresh(viewModel);
        }
    }
}
