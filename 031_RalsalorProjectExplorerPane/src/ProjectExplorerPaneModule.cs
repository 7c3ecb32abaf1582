/*
 * Registers the project explorer pane's services, view models and view with the Prism container,
 * then places the explorer view in the documents region and announces that the module is
 * registered. Prism builds the module with the region manager and event aggregator injected and
 * then calls RegisterTypes, so the region and event steps run inside that call while OnInitialized
 * does nothing. The explorer view model, the document service, the domain resolver and each media
 * dimension description builder are shared singletons; the other types get a new instance per
 * resolve.
 */
using Ralsalor.Business.Command;
using Ralsalor.Business.Helpers;
using Ralsalor.Business.Service;
using Ralsalor.Business.Service.MediaDimensionDescription;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.ProjectExplorerPane.Command;
using Ralsalor.ProjectExplorerPane.Factories;
using Ralsalor.ProjectExplorerPane.Helpers;
using Ralsalor.ProjectExplorerPane.Service;
using Ralsalor.ProjectExplorerPane.ViewModels;
using Ralsalor.ProjectExplorerPane.Views;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace Ralsalor.ProjectExplorerPane
{
    public class ProjectExplorerPaneModule : IModule
    {
        /// <summary>
        /// Kept from construction because RegisterTypes, not the constructor, uses both.
        /// </summary>
        private readonly IRegionManager _regionManager;
        private readonly IEventAggregator _eventAggregator;

        public ProjectExplorerPaneModule(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Plain Register gives a new instance on every resolve, so each consumer of these
            // facades, factories and document commands gets its own object.
            containerRegistry.Register<IProjectDatabaseFacade, ProjectDatabaseFacade>();
            containerRegistry.Register<IProjectTreeFactory, ProjectTreeFactory>();
            containerRegistry.Register<ICreateNewDocument, CreateNewDocument>();
            containerRegistry.Register<IRemoveDocument, RemoveDocument>();
            containerRegistry.Register<IDuplicateDocument, DuplicateDocument>();
            containerRegistry.Register<ICreateDocumentCommandsFacade, CreateDocumentCommandsFacade>();
            // Registered under its class name, so resolving it needs that name as well as the
            // interface.
            containerRegistry.Register<IMarkingDocumentTransformer, MarkingDocumentTransformer>(nameof(MarkingDocumentTransformer));

            // Singleton, so every consumer shares one explorer view model and its state; the view
            // is transient but binds to this shared instance through its DataContext.
            containerRegistry.RegisterSingleton<IProjectExplorerViewModel, ProjectExplorerViewModel>();
            containerRegistry.RegisterSingleton<ICreateDocumentService, CreateDocumentService>();
            containerRegistry.Register<ProjectExplorerView>();
            // Each builder is a separate named singleton under the same interface, the names
            // keeping the registrations apart. The node view model takes an array of builders and
            // uses the first whose IsSupported accepts the dimension, so when two builders accept
            // the same dimension the array order decides.
            containerRegistry.RegisterSingleton<IMediaDimensionDescriptionBuilder, DefaultDimensionDescriptionBuilder>(nameof(DefaultDimensionDescriptionBuilder));
            containerRegistry.RegisterSingleton<IMediaDimensionDescriptionBuilder, PpMediaDimensionDescriptionBuilder>(nameof(PpMediaDimensionDescriptionBuilder));
            containerRegistry.RegisterSingleton<IMediaDimensionDescriptionBuilder, PoMediaDimensionDescriptionBuilder>(nameof(PoMediaDimensionDescriptionBuilder));
            containerRegistry.RegisterSingleton<IMediaDimensionDescriptionBuilder, PltMediaDimensionDescriptionBuilder>(nameof(PltMediaDimensionDescriptionBuilder));
            containerRegistry.RegisterSingleton<IMediaDimensionDescriptionBuilder, PllMediaDimensionDescriptionBuilder>(nameof(PllMediaDimensionDescriptionBuilder));
            containerRegistry.RegisterSingleton<IMediaDimensionDescriptionBuilder, PhzMediaDimensionDescriptionBuilder>(nameof(PhzMediaDimensionDescriptionBuilder));
            containerRegistry.RegisterSingleton<IMediaDimensionDescriptionBuilder, LadderMediaDimensionDescriptionBuilder>(nameof(LadderMediaDimensionDescriptionBuilder));
            containerRegistry.RegisterSingleton<IMediaDimensionDescriptionBuilder, WmLadderMediaDimensionDescriptionBuilder>(nameof(WmLadderMediaDimensionDescriptionBuilder));
            containerRegistry.RegisterSingleton<IMediaDimensionDescriptionBuilder, CmMediaDimensionDescriptionBuilder>(nameof(CmMediaDimensionDescriptionBuilder));
            containerRegistry.RegisterSingleton<IMediaDimensionDescriptionBuilder, PlnMediaDimensionDescriptionBuilder>(nameof(PlnMediaDimensionDescriptionBuilder));
            containerRegistry.RegisterSingleton<IMediaDimensionDescriptionBuilder, PltcMediaDimensionDescriptionBuilder>(nameof(PltcMediaDimensionDescriptionBuilder));
            containerRegistry.RegisterSingleton<IMediaDimensionDescriptionBuilder, DekMediaDimensionDescriptionBuilder>(nameof(DekMediaDimensionDescriptionBuilder));
            containerRegistry.RegisterSingleton<IMediaDimensionDescriptionBuilder, PpqMediaDimensionDescriptionBuilder>(nameof(PpqMediaDimensionDescriptionBuilder));
            // Singleton, so the UI language the resolver reads in its constructor is fixed at
            // first resolve.
            containerRegistry.RegisterSingleton<IDomainResolver, DomainResolver>();
            containerRegistry.Register<ITreeNodesFactory, TreeNodesFactory>();

            // Registers the view type, so the region manager resolves ProjectExplorerView from the
            // container to fill the documents region.
            _regionManager.RegisterViewWithRegion(RegionNames.DocumentsRegion, typeof(ProjectExplorerView));
            // Published last, after every registration above has been made.
            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
