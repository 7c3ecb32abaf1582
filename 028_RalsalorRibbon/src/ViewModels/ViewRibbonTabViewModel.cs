/*
 * Ribbon tab for view commands, built from the groups passed in and titled from the resources.
 */
using Ralsalor.Core.ViewModels;
using Ralsalor.Ribbon.Properties;
using Ralsalor.Core.Helpers;

namespace Ralsalor.Ribbon.ViewModels
{
    public class ViewRibbonTabViewModel : RibbonTabViewModel, IViewRibbonTabViewModel
    {

        public ViewRibbonTabViewModel(params RibbonGroupViewModel[] ribbonGroups)
        {
            // Groups keep the order in which they were passed.
            Groups.AddRange(ribbonGroups);
            Text = Resources.ViewRibbonTabHeader;
        }
    }
}
