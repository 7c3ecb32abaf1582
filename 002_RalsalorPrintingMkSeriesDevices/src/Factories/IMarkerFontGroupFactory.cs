/*
 * Creates the ribbon group that holds the marker font controls.
 */
#region

using Ralsalor.Core.Ribbon;
using Ralsalor.Core.ViewModels;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Factories
{
    public interface IMarkerFontGroupFactory
    {
        RibbonGroupViewModel CreateMarkerFontGroup();
    }
}
