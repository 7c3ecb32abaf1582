/*
 * Declares a factory that builds ribbon group view models for marker set management, templates,
 * marker elements for one printer, and content inversion.
 */
namespace Ralsalor.Core.Factories
{
    public interface IMarkersElementsGroupFactory
    {
        ViewModels.RibbonGroupViewModel CreateMarkerSetManagementGroup(int maxRows, int maxCols);
        ViewModels.RibbonGroupViewModel CreateTemplateManagementGroup();
        ViewModels.RibbonGroupViewModel CreateMarkerElementsGroupFor(int printerId);
        ViewModels.RibbonGroupViewModel CreateContentInversionGroup();
    }
}
