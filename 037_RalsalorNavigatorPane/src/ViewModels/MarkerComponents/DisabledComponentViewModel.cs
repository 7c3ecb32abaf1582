/*
 * A grid component view model with no behaviour of its own: it passes its three services straight
 * to the grid base class. The only override returns its own class name as the data template name.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Prism.Events;
using Ralsalor.Business.Service;
using Ralsalor.NavigatorPane.MarkerComponents;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class DisabledComponentViewModel : GridComponentViewModel, IDisabledComponentViewModel
    {
        public DisabledComponentViewModel(
			IEventAggregator eventAggregator, 
			INavigatorManagementService navigatorManagementService,
			IAddRemoveMarkerService addRemoveMarkerService) 
			: base(eventAggregator, navigatorManagementService, addRemoveMarkerService)
        {
        }

        public override string DataTemplateName => nameof(DisabledComponentViewModel);
    }
}
