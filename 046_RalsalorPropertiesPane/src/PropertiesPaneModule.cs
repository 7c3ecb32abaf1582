using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.ViewModels;
using Ralsalor.PropertiesPane.ViewModels;
using Ralsalor.PropertiesPane.Views;

namespace Ralsalor.PropertiesPane
{
    /// <summary>
    /// Prism module that registers the properties pane and its view model as singletons and places
    /// the view in the documents region. The cell data types come from the named
    /// IPropertiesPaneConnector registrations of the printer modules.
    /// </summary>
    public class PropertiesPaneModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly IEventAggregator _eventAggregator;

        public PropertiesPaneModule(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IPropertiesPaneViewModel, PropertiesPaneViewModel>();
            containerRegistry.RegisterSingleton<PropertiesPaneView>();

            _regionManager.RegisterViewWithRegion(RegionNames.DocumentsRegion, typeof(PropertiesPaneView));
            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
