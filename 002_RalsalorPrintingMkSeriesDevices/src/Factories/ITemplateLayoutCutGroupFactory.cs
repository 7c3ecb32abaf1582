/*
 * Creates the ribbon groups for template and layout and for marker length. It also creates the
 * margin, dimension and cut groups, in one version for all markers and one for a single marker.
 */
#region

using Ralsalor.Core.Ribbon;
using Ralsalor.Core.ViewModels;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Factories
{
    public interface ITemplateLayoutCutGroupFactory
    {
        RibbonGroupViewModel CreateTemplateAndLayoutGroup();
        RibbonGroupViewModel CreateMarkerLengthGroup();
        RibbonGroupViewModel CreateAllMarkersMarginDimensionsAndCutGroup();
        RibbonGroupViewModel CreateSingleMarkerMarginDimensionsAndCutGroup();
    }
}
