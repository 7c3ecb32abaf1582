/*
 * IsSupported lets a caller choose this service for a component view model before calling
 * PreRefresh on that same model.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.ComponentPreRefreshServices
{
    public interface IComponentPreRefreshService
    {
        bool IsSupported(IComponentViewModel viewModel);
        void PreRefresh(IComponentViewModel viewModel);
    }
}
