/*
 * Contract with four parameterless methods, each returning a RibbonGroupViewModel, so a caller
 * gets every group without supplying any input.
 */
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.TSeriesDevices.Factories
{
    public interface IMarkersDimensionsGroupFactory
    {
        RibbonGroupViewModel CreateMarkerLengthGroup();
        RibbonGroupViewModel CreateCutGroup();
        RibbonGroupViewModel CreateMarkerMarginSettingsGroup();
        RibbonGroupViewModel CreateMarkerSetOptions();
    }
}
