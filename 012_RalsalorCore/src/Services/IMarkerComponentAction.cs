/*
 * Printer-specific hook called before a component view model refreshes.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Core.Services
{
    public interface IMarkerComponentAction
    {
        bool IsSupported(int printerId);
        void PreRefresh(IComponentViewModel viewModel);
    }
}
