/*
 * Declares selecting a printer, given by integer id, in a ribbon combo.
 */
namespace Ralsalor.NavigatorPane.Service
{
    public interface IUpdateSelectedPrinterService
    {
        void SelectPrinterInRibbonCombo(int printer);
    }
}
